using System;
using System.Windows.Forms;

namespace ChatApplication {
	static class Program {
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[MTAThread]
		static void Main() {
			// The application runs until this form is closed.
			Application.Run(new FormChat());
		}
	}
}
