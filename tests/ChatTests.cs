using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ChatApplication;
using Fentetor.ZigBee;
using Xunit;

public class ChatTests
{
    /// <summary>
    /// GetField returns null for a wrong name, so a renamed field in the form shows up here as a
    /// NullReferenceException.
    /// </summary>
    static object Field(FormChat chat, string name)
    {
        return typeof(FormChat).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(chat);
    }

    static void Click(FormChat chat, string handler)
    {
        typeof(FormChat).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(chat, new object[] { null, EventArgs.Empty });
    }

    static string Log(FormChat chat)
    {
        return ((TextBox)Field(chat, "TextBoxLog")).Text;
    }

    static FormChat OpenChat(string port)
    {
        // On a machine with no serial port the form warns in a message box; close it.
        System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer { Interval = 100 };
        closer.Tick += (s, e) => { foreach (Form f in Application.OpenForms) { f.Close(); break; } };
        closer.Start();
        FormChat chat = new FormChat();
        // The timer is stopped once the constructor returns, so no later tick can close a form the
        // test still uses.
        closer.Stop();
        ((ComboBox)Field(chat, "ComboBoxCOMPort")).Text = port;
        Click(chat, "ButtonOpenPort_Click");
        return chat;
    }

    static void Send(FormChat chat, string text)
    {
        ((TextBox)Field(chat, "TextBoxSend")).Text = text;
        Click(chat, "ButtonSend_Click");
    }

    static void WaitForLog(FormChat chat, string expected)
    {
        Radios.WaitFor(() => Log(chat) == expected, 3000);
    }

    [Fact]
    public void TwoChatWindowsTalkThroughTwoRadios()
    {
        // Two local modules, each reachable through its own path from radios.Path.
        Radios radios = new Radios("--module", "xbee0", "--module", "xbee1");
        FormChat alice = null, bob = null;
        try
        {
            alice = OpenChat(radios.Path("xbee0"));
            bob = OpenChat(radios.Path("xbee1"));

            // The sender logs "-> text" and the receiver logs "<- text", and every line ends in CR
            // LF.
            Send(alice, "hello");
            WaitForLog(bob, "<- hello\r\n");
            Assert.Equal("-> hello\r\n", Log(alice));

            Send(bob, "hi back");
            WaitForLog(alice, "-> hello\r\n<- hi back\r\n");

            // Empty text is logged but nothing goes over the air.
            Send(alice, "");
            // Gives any stray bytes time to reach the other form before its log is checked as
            // unchanged.
            Thread.Sleep(500);
            Assert.Equal("-> hello\r\n<- hi back\r\n-> \r\n", Log(alice));
            Assert.Equal("<- hello\r\n-> hi back\r\n", Log(bob));
        }
        finally
        {
            // A form left null by a failed setup is skipped, and each opened manager's serial port
            // is closed before the network is disposed.
            foreach (FormChat chat in new[] { alice, bob })
                if (chat != null)
                    ((XBeeDeviceManager)Field(chat, "MyXBeeDeviceManager")).CloseSerialPort();
            radios.Dispose();
        }
    }
}
