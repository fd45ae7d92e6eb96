using System;
using System.Text;

namespace Fentetor.ZigBee
{
    public class XBeeDevice
    {
        /// <summary>
        /// Shared manager behind every command and Transmit, whose fields each call points at this
        /// node for its duration. The constructor uses it at once to subscribe to events, so
        /// passing a null manager throws NullReferenceException during construction.
        /// </summary>
        private XBeeDeviceManager XDXBeeDeviceManager = null;
        /// <summary>
        /// Address of the node this object stands for. It is written into the manager's destination
        /// before each command, and the event handlers compare incoming addresses with it. It is
        /// set once in the constructor and nothing in this class changes it.
        /// </summary>
        private ulong XDIEEEAddress;

        /// <summary>
        /// Source endpoint copied into the manager's XDMSourceEP for the length of each Transmit
        /// call. The constructor leaves it at this starting value until SourceEndpoint(byte)
        /// replaces it.
        /// </summary>
        private byte XDSourceEP = 0xE8;
        /// <summary>
        /// Destination endpoint copied into XDMDestEP for each Transmit call. It changes only
        /// through DestinationEndpoint(byte); the starting value equals the source endpoint's.
        /// </summary>
        private byte XDDestEP = 0xE8;
        /// <summary>
        /// Cluster value copied into XDMClusterId for each Transmit call. It changes only through
        /// ClusterIdentifier(ushort).
        /// </summary>
        private ushort XDClusterId = 0x0011;
        /// <summary>
        /// Profile value copied into XDMProfileId for each Transmit call. It changes only through
        /// ProfileIdentifier(ushort).
        /// </summary>
        private ushort XDProfileId = 0xC105;

        /// <summary>
        /// Turns the ushort and ulong Transmit arguments into byte arrays. Each device holds its
        /// own instance.
        /// </summary>
        private HelperMethods XDHelperMethods = new HelperMethods();

        /// <summary>
        /// Stores the manager and address, then attaches five handlers to the manager's events.
        /// Nothing in this class detaches them, so the manager keeps a reference to every device
        /// built on it and keeps calling each device's handlers. Two devices built for the same
        /// address both raise events for that node.
        /// </summary>
        public XBeeDevice(XBeeDeviceManager DeviceManager, ulong IEEEAddress)
        {
            XDXBeeDeviceManager = DeviceManager;
            XDIEEEAddress = IEEEAddress;

            // The fields are assigned before any handler is attached, so a handler invoked right
            // after attachment already has the address it filters on.
            XDXBeeDeviceManager.XDMReceivePacket += new XBeeDeviceManager.XDMReceivePacketEventHandler(XBeeDeviceReceivePacket);
            XDXBeeDeviceManager.XDMIOSample += new XBeeDeviceManager.XDMIOSampleEventHandler(XBeeDeviceIOSample);
            XDXBeeDeviceManager.XDMSensorSample += new XBeeDeviceManager.XDMSensorSampleEventHandler(XBeeDeviceSensorSample);
            XDXBeeDeviceManager.XDMNodeIdentification += new XBeeDeviceManager.XDMNodeIdentificationEventHandler(XBeeDeviceNodeIdentification);
            XDXBeeDeviceManager.XDMRouteRecord += new XBeeDeviceManager.XDMRouteRecordEventHandler(XBeeDeviceRouteRecord);
        }

        #region Events

        /// <summary>
        /// Forwards a received packet only when this object's event has subscribers and the
        /// packet's source address equals XDIEEEAddress. The manager sender and the 16-bit network
        /// address are dropped from the forwarded arguments.
        /// </summary>
        private void XBeeDeviceReceivePacket(XBeeDeviceManager sender, ulong? IEEEAddress, ushort? NwkAddress, byte? SourceEndPoint, byte? DestinationEndPoint, ushort? ClusterID, ushort? ProfileID, ReceiveOptionsEnum? Options, byte[] ReceivedData)
        {
            if (ReceivePacket != null)
            {
                // IEEEAddress is a nullable ulong, so the lifted comparison is false when it is
                // null, and a packet reported without a source address reaches no device. Example:
                // with XDIEEEAddress 5, an incoming 5 matches, while 6 or null do not.
                if (XDIEEEAddress == IEEEAddress)
                {
                    // Subscribers receive this device as sender, not the manager, so a handler can
                    // tell which node the data came from without checking the address again.
                    ReceivePacket(this, SourceEndPoint, DestinationEndPoint, ClusterID, ProfileID, Options, ReceivedData);
                }
            }
        }

        /// <summary>
        /// Uses the same filter as the packet handler, but the address here is a plain ulong, so
        /// there is no null case. The nullable masks and digital samples are passed on unchanged,
        /// nulls included.
        /// </summary>
        private void XBeeDeviceIOSample(XBeeDeviceManager sender, ulong IEEEAddress, ushort NwkAddress, ReceiveOptionsEnum Options, byte NumberOfSamples, ushort? DigitalMask, byte? AnalogMask, ushort? DigitalSamples, ushort[] AnalogSamples)
        {
            if (IOSample != null)
            {
                if (XDIEEEAddress == IEEEAddress)
                {
                    // NumberOfSamples and the AnalogSamples array go out as received. The array is
                    // the same reference the manager passed, not a copy, and no check here ties
                    // the count to the array length.
                    IOSample(this, Options, NumberOfSamples, DigitalMask, AnalogMask, DigitalSamples, AnalogSamples);
                }
            }
        }

        /// <summary>
        /// Forwards sensor readings for this node only. The Sensors and Samples arrays are passed
        /// by reference, and the nullable Temperature is passed as is, null included.
        /// </summary>
        private void XBeeDeviceSensorSample(XBeeDeviceManager sender, ulong IEEEAddress, ushort NwkAddress, ReceiveOptionsEnum Options, SensorTypeEnum[] Sensors, ushort[] Samples, ushort? Temperature)
        {
            if (SensorSample != null)
            {
                if (XDIEEEAddress == IEEEAddress)
                {
                    SensorSample(this, Options, Sensors, Samples, Temperature);
                }
            }
        }

        /// <summary>
        /// Unlike the other four handlers, this one checks no address. Every device on the manager
        /// raises every node identification with itself as sender, whichever node announced.
        /// Subscribers must compare the IEEEAddress argument themselves.
        /// </summary>
        private void XBeeDeviceNodeIdentification(XBeeDeviceManager sender, ReceiveOptionsEnum Options, ulong IEEEAddress, ushort NwkAddress, string NodeIdentifier, ushort Parent, NodeTypeEnum DeviceType, SourceEventEnum SourceEvent, ushort ProfileID, ushort ManufacturerID, uint? DeviceTypeID)
        {
            if (NodeIdentification != null)
            {
                // The announcing node's own IEEEAddress and NwkAddress are forwarded because the
                // sender, this device, does not identify the node that announced.
                NodeIdentification(this, Options, IEEEAddress, NwkAddress, NodeIdentifier, Parent, DeviceType, SourceEvent, ProfileID, ManufacturerID, DeviceTypeID);
            }
        }

        /// <summary>
        /// Forwards a route record for this node. NumberAddresses and Addresses are passed on
        /// exactly as received, with no check here that the count matches the array length.
        /// </summary>
        private void XBeeDeviceRouteRecord(XBeeDeviceManager sender, ulong IEEEAddress, ushort NwkAddress, ReceiveOptionsEnum Options, byte NumberAddresses, ushort[] Addresses)
        {
            if (RouteRecord != null)
            {
                if (XDIEEEAddress == IEEEAddress)
                {
                    RouteRecord(this, Options, NumberAddresses, Addresses);
                }
            }
        }

        #endregion


        #region User AT Commands - Special Commands

        /// <summary>
        /// Runs the manager's FirmwareUpdate against this node by briefly switching the shared
        /// manager to remote commands aimed at XDIEEEAddress. Path goes through unchanged, and the
        /// manager's bool comes back as is.
        /// </summary>
        public bool FirmwareUpdate(string Path)
        {
            // Both values are captured before anything changes, so finally can put back exactly
            // what the caller had, including a destination set by the caller or by another device.
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            // The destination is written before remote mode is turned on, so remote mode never
            // sees the old destination.
            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            // A return inside try still runs finally before the value reaches the caller, so the
            // manager is restored after success as well as after failure.
            try
            {
                return XDXBeeDeviceManager.FirmwareUpdate(Path);
            }

            catch (NotSupportedException NSe)
            {
                // Unlike the other remote commands here, this rethrow keeps the manager's message
                // word for word. The new exception has no inner exception and starts a new stack
                // trace. Other exception types skip this catch but still pass through finally.
                throw new NotSupportedException(NSe.Message);
            }

            finally
            {
                // The two values are restored in the reverse order of setting. This runs even when
                // the catch above throws.
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        #endregion

        #region User AT Commands - Node Settings

        /// <summary>
        /// Sends the manager's Write to this node. Most methods below follow the same steps: save
        /// the remote flag and destination, point the manager at this node with remote commands on,
        /// call it, and restore both values in finally.
        /// </summary>
        public bool Write()
        {
            // These locals are the only record of the caller's settings, so they must be read
            // before the two assignments below.
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                // The bool is whatever the manager returns; this method adds no check of its own.
                return XDXBeeDeviceManager.Write();
            }

            catch (NotSupportedException NSe)
            {
                // The fixed sentence is joined to the manager's message with no separator, so a
                // message "X failed." becomes "X failed.This command is only supported in API
                // operation mode." Every later catch builds its message the same way.
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                // The restore sits in finally, so an exception that is not a NotSupportedException
                // still leaves the manager as the caller had it.
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Calls the manager's WriteBindingTable, a method with a different name from this one,
        /// while aimed at this node. Otherwise it takes the same save, retarget and restore steps
        /// as Write.
        /// </summary>
        public bool WriteBinding()
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.WriteBindingTable();
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Runs the manager's RestoreDefaults with the manager aimed at this node and remote
        /// commands on. The caller's flag and destination return afterward even if the call throws.
        /// </summary>
        public bool RestoreDefaults()
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.RestoreDefaults();
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Runs SoftwareReset against this node. Because the restore happens in finally right after
        /// the manager returns, the manager is back on its earlier target before the caller sees
        /// the bool.
        /// </summary>
        public bool SoftwareReset()
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.SoftwareReset();
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Options is forwarded to the manager unchanged. Every byte value from 0 to 255 passes
        /// through here, and any range check is left to the manager.
        /// </summary>
        public bool NetworkReset(byte Options)
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.NetworkReset(Options);
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Calls ApplyChanges on the manager while it is aimed at this node and returns the
        /// manager's bool.
        /// </summary>
        public bool ApplyChanges()
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.ApplyChanges();
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        #endregion

        #region XBee User AT Commands - Addressing

        /// <summary>
        /// Returns the manager's DestinationAddress() result while it is aimed at this node. The
        /// value comes from that call, not from XDIEEEAddress, and the manager's XDMDestAddr is put
        /// back before returning.
        /// </summary>
        public ulong DestinationAddress()
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.DestinationAddress();
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// IEEEAddress is the value to set, separate from XDIEEEAddress, which only selects the
        /// target. XDMDestAddr is restored afterward, so this call does not change where later
        /// manager calls are aimed.
        /// </summary>
        public bool DestinationAddress(ulong IEEEAddress)
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.DestinationAddress(IEEEAddress);
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Returns the 16-bit ushort from the manager's NetworkAddress while it is aimed at this
        /// node.
        /// </summary>
        public ushort NetworkAddress()
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.NetworkAddress();
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Returns the manager's ParentNetworkAddress result as a ushort. There is no setter
        /// overload in this class.
        /// </summary>
        public ushort ParentNetworkAddress()
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.ParentNetworkAddress();
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Returns the byte from the manager's NumberOfChildren, read while aimed at this node.
        /// </summary>
        public byte NumberOfChildren()
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.NumberOfChildren();
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Returns the ulong from the manager's SerialNumber. The value comes from the manager
        /// call, not from the XDIEEEAddress this object was built with.
        /// </summary>
        public ulong SerialNumber()
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.SerialNumber();
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Returns the manager's string as is, including null or empty if that is what the manager
        /// gives.
        /// </summary>
        public string NodeIdentifier()
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.NodeIdentifier();
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Identifier is forwarded unchanged. No length or null check happens in this class.
        /// </summary>
        public bool NodeIdentifier(string Identifier)
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.NodeIdentifier(Identifier);
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Returns the uint from the manager's DeviceTypeIdentifier while it is aimed at this node.
        /// </summary>
        public uint DeviceTypeIdentifier()
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.DeviceTypeIdentifier();
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Identifier is passed through untouched, and the manager's bool is returned.
        /// </summary>
        public bool DeviceTypeIdentifier(uint Identifier)
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.DeviceTypeIdentifier(Identifier);
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Returns the locally held endpoint with no radio traffic. The Transparent check reads
        /// the manager's mode at each call, so the same object can answer or throw depending on the
        /// manager's current mode.
        /// </summary>
        public byte SourceEndpoint()
        {
            if (XDXBeeDeviceManager.OperationMode == XBeeSerialPort.OperationModeEnum.Transparent)
            {
                throw new NotSupportedException("SourceEndpoint. Invalid command. This command is only supported in API operation mode.");
            }

            // XDSourceEP keeps its starting value until SourceEndpoint(byte) changes it.
            return XDSourceEP;
        }

        /// <summary>
        /// Stores the value locally only; nothing is sent now. It takes effect on the next
        /// Transmit, which copies it into the manager. Every byte is accepted, and the method
        /// returns true whenever it does not throw.
        /// </summary>
        public bool SourceEndpoint(byte Endpoint)
        {
            // The mode is checked on every call, so a manager switched to Transparent after
            // construction makes this setter throw and leaves XDSourceEP unchanged.
            if (XDXBeeDeviceManager.OperationMode == XBeeSerialPort.OperationModeEnum.Transparent)
            {
                throw new NotSupportedException("SourceEndpoint. Invalid command. This command is only supported in API operation mode.");
            }

            XDSourceEP = Endpoint;

            return true;
        }

        /// <summary>
        /// A local read with the same Transparent-mode refusal as SourceEndpoint. It returns
        /// XDDestEP, which starts at the same value as the source endpoint.
        /// </summary>
        public byte DestinationEndpoint()
        {
            if (XDXBeeDeviceManager.OperationMode == XBeeSerialPort.OperationModeEnum.Transparent)
            {
                throw new NotSupportedException("DestinationEndpoint. Invalid command. This command is only supported in API operation mode.");
            }

            return XDDestEP;
        }

        /// <summary>
        /// Updates XDDestEP for the next Transmit only. Earlier sends are unaffected, and the node
        /// is not contacted.
        /// </summary>
        public bool DestinationEndpoint(byte Endpoint)
        {
            if (XDXBeeDeviceManager.OperationMode == XBeeSerialPort.OperationModeEnum.Transparent)
            {
                throw new NotSupportedException("DestinationEndpoint. Invalid command. This command is only supported in API operation mode.");
            }

            XDDestEP = Endpoint;

            return true;
        }

        /// <summary>
        /// Local read of the cluster used by Transmit, refused in Transparent mode.
        /// </summary>
        public ushort ClusterIdentifier()
        {
            if (XDXBeeDeviceManager.OperationMode == XBeeSerialPort.OperationModeEnum.Transparent)
            {
                throw new NotSupportedException("ClusterIdentifier. Invalid command. This command is only supported in API operation mode.");
            }

            // Returns the starting value until ClusterIdentifier(ushort) replaces it.
            return XDClusterId;
        }

        /// <summary>
        /// Sets the cluster used by later Transmit calls. It returns true once stored, and it
        /// throws before storing in Transparent mode.
        /// </summary>
        public bool ClusterIdentifier(ushort Identifier)
        {
            if (XDXBeeDeviceManager.OperationMode == XBeeSerialPort.OperationModeEnum.Transparent)
            {
                throw new NotSupportedException("ClusterIdentifier. Invalid command. This command is only supported in API operation mode.");
            }

            XDClusterId = Identifier;

            return true;
        }

        /// <summary>
        /// Reads the local value only; no radio traffic. The operation-mode check runs first, so a
        /// Transparent manager reports the mode message even on ZNet firmware. Transmit still
        /// copies XDProfileId into the manager whatever the firmware.
        /// </summary>
        public ushort ProfileIdentifier()
        {
            if (XDXBeeDeviceManager.OperationMode == XBeeSerialPort.OperationModeEnum.Transparent)
            {
                throw new NotSupportedException("ProfileIdentifier. Invalid command. This command is only supported in API operation mode.");
            }

            if (XDXBeeDeviceManager.XDMFirmware == XBeeDeviceManager.FirmwareEnum.ZNet)
            {
                throw new NotSupportedException("ProfileIdentifier. Invalid command. This command is only supported in devices running ZB firmware in API operation mode.");
            }

            return XDProfileId;
        }

        /// <summary>
        /// Checks in the same order as the getter: Transparent mode first, then ZNet firmware. When
        /// either check throws, XDProfileId keeps its previous value, and Transmit goes on using
        /// it.
        /// </summary>
        public bool ProfileIdentifier(ushort Identifier)
        {
            if (XDXBeeDeviceManager.OperationMode == XBeeSerialPort.OperationModeEnum.Transparent)
            {
                throw new NotSupportedException("ProfileIdentifier. Invalid command. This command is only supported in API operation mode.");
            }

            if (XDXBeeDeviceManager.XDMFirmware == XBeeDeviceManager.FirmwareEnum.ZNet)
            {
                throw new NotSupportedException("ProfileIdentifier. Invalid command. This command is only supported in devices running ZB firmware in API operation mode.");
            }

            XDProfileId = Identifier;

            return true;
        }

        #endregion

        #region User AT Commands - Networking Commands

        /// <summary>
        /// Returns the manager's OperatingChannel byte. There is no setter overload here.
        /// </summary>
        public byte OperatingChannel()
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.OperatingChannel();
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Returns the ushort from the manager's PANID() while it is aimed at this node.
        /// </summary>
        public ushort PANID()
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.PANID();
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Identifier is forwarded unchanged to the manager's PANID(ushort), and its bool comes
        /// back.
        /// </summary>
        public bool PANID(ushort Identifier)
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.PANID(Identifier);
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Returns the ulong from the manager's ExtendedPANID() while remote commands are on and
        /// aimed at this node.
        /// </summary>
        public ulong ExtendedPANID()
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.ExtendedPANID();
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// The 64-bit Identifier goes to the manager unchanged. The saved flag and destination are
        /// restored even if the manager throws.
        /// </summary>
        public bool ExtendedPANID(ulong Identifier)
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.ExtendedPANID(Identifier);
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Returns the manager's OperatingExtendedPANID. There is no setter overload here.
        /// </summary>
        public ulong OperatingExtendedPANID()
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.OperatingExtendedPANID();
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Returns the ushort from the manager's OperatingPANID. There is no setter overload here.
        /// </summary>
        public ushort OperatingPANID()
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.OperatingPANID();
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Returns the ushort from the manager's NodeDiscoveryTimeout() while it is aimed at this
        /// node.
        /// </summary>
        public ushort NodeDiscoveryTimeout()
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.NodeDiscoveryTimeout();
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Timeout is passed through with no range check in this class, and the manager's bool is
        /// returned.
        /// </summary>
        public bool NodeDiscoveryTimeout(ushort Timeout)
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.NodeDiscoveryTimeout(Timeout);
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Returns the byte from the manager's NetworkDiscoveryOptions().
        /// </summary>
        public byte NetworkDiscoveryOptions()
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.NetworkDiscoveryOptions();
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Options is forwarded unchanged. The fixed API-mode sentence is appended only to a
        /// NotSupportedException; other exceptions keep their type and message.
        /// </summary>
        public bool NetworkDiscoveryOptions(byte Options)
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.NetworkDiscoveryOptions(Options);
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Runs a discovery by identifier with this node as the remote target and returns the
        /// manager's result.
        /// </summary>
        public Node NodeDiscover(string Identifier)
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                // The Node is returned exactly as the manager gives it, with nothing checked or
                // copied here.
                return XDXBeeDeviceManager.NodeDiscover(Identifier);
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Returns the same Node[] reference the manager returns, not a copy. The manager stays
        /// aimed at this node until its NodeDiscover call has returned.
        /// </summary>
        public Node[] NodeDiscover()
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.NodeDiscover();
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Identifier is forwarded unchanged to the manager's DestinationNode, and its bool comes
        /// back.
        /// </summary>
        public bool DestinationNode(string Identifier)
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.DestinationNode(Identifier);
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Returns the ushort from the manager's ScanChannels() while it is aimed at this node.
        /// </summary>
        public ushort ScanChannels()
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.ScanChannels();
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Channels is passed through as given; the value is not checked against any mask in this
        /// class.
        /// </summary>
        public bool ScanChannels(ushort Channels)
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.ScanChannels(Channels);
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Returns the ScanTimesEnum from the manager's ScanDuration() as is.
        /// </summary>
        public ScanTimesEnum ScanDuration()
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.ScanDuration();
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// A C# enum argument can hold a value that matches no named member, and nothing here
        /// rejects one, so any such value reaches the manager unchanged.
        /// </summary>
        public bool ScanDuration(ScanTimesEnum ScanTime)
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.ScanDuration(ScanTime);
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Returns the byte from the manager's ZigBeeStackProfile().
        /// </summary>
        public byte ZigBeeStackProfile()
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.ZigBeeStackProfile();
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Profile is forwarded unchanged, and the manager's bool is returned.
        /// </summary>
        public bool ZigBeeStackProfile(byte Profile)
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.ZigBeeStackProfile(Profile);
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Returns the byte from the manager's NodeJoinTime().
        /// </summary>
        public byte NodeJoinTime()
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.NodeJoinTime();
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Time goes to the manager as given. The caller's remote flag and destination are restored
        /// whatever the outcome.
        /// </summary>
        public bool NodeJoinTime(byte Time)
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.NodeJoinTime(Time);
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Both overloads return bool, so this one and the setter below differ only in their
        /// parameters. The value here is whatever the manager's ChannelVerification() returns.
        /// </summary>
        public bool ChannelVerification()
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.ChannelVerification();
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Enable is forwarded unchanged to the manager's ChannelVerification(bool).
        /// </summary>
        public bool ChannelVerification(bool Enable)
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.ChannelVerification(Enable);
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Returns the bool from the manager's JoinNotification() while it is aimed at this node.
        /// </summary>
        public bool JoinNotification()
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.JoinNotification();
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Enable is passed through, and the manager's bool is returned.
        /// </summary>
        public bool JoinNotification(bool Enable)
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.JoinNotification(Enable);
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Returns the byte from the manager's AggregateRoutingNotification().
        /// </summary>
        public byte AggregateRoutingNotification()
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.AggregateRoutingNotification();
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Time is forwarded unchanged, with no range check in this class.
        /// </summary>
        public bool AggregateRoutingNotification(byte Time)
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.AggregateRoutingNotification(Time);
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Returns the manager's AssociationIndication as an AssociationIndicationsEnum. There is
        /// no setter overload here.
        /// </summary>
        public AssociationIndicationsEnum AssociationIndication()
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.AssociationIndication();
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Returns the bool from the manager's EncryptionEnable() while it is aimed at this node.
        /// </summary>
        public bool EncryptionEnable()
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.EncryptionEnable();
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Enable is forwarded to the manager's EncryptionEnable(bool), and its bool comes back.
        /// </summary>
        public bool EncryptionEnable(bool Enable)
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.EncryptionEnable(Enable);
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Returns the byte from the manager's EncryptionOptions().
        /// </summary>
        public byte EncryptionOptions()
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.EncryptionOptions();
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Options goes to the manager unchanged.
        /// </summary>
        public bool EncryptionOptions(byte Options)
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.EncryptionOptions(Options);
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Key is passed by reference, unchanged and unchecked here, so its length and any null are
        /// left to the manager. There is no reading overload in this class.
        /// </summary>
        public bool NetworkEncryptionKey(byte[] Key)
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.NetworkEncryptionKey(Key);
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Key is forwarded to the manager's LinkKey by reference in the same way as
        /// NetworkEncryptionKey. There is no reading overload here.
        /// </summary>
        public bool LinkKey(byte[] Key)
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.LinkKey(Key);
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Returns the byte from the manager's PowerLevel().
        /// </summary>
        public byte PowerLevel()
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.PowerLevel();
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Level is forwarded unchanged, and any range check is left to the manager.
        /// </summary>
        public bool PowerLevel(byte Level)
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.PowerLevel(Level);
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Returns the bool from the manager's PowerMode().
        /// </summary>
        public bool PowerMode()
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.PowerMode();
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Enable is passed through to the manager's PowerMode(bool).
        /// </summary>
        public bool PowerMode(bool Enable)
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.PowerMode(Enable);
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Takes no arguments and returns the manager's bool from ClearSignalStrength, run with the
        /// manager aimed at this node.
        /// </summary>
        public bool ClearSignalStrength()
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.ClearSignalStrength();
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Returns the byte from the manager's ReceivedSignalStrength. There is no setter here.
        /// </summary>
        public byte ReceivedSignalStrength()
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.ReceivedSignalStrength();
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Returns the DIO6Enum from the manager's DIO6Configuration().
        /// </summary>
        public DIO6Enum DIO6Configuration()
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.DIO6Configuration();
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Options goes to the manager as given; nothing here checks that it is a defined member.
        /// </summary>
        public bool DIO6Configuration(DIO6Enum Options)
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.DIO6Configuration(Options);
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Returns the DIO7Enum from the manager's DIO7Configuration().
        /// </summary>
        public DIO7Enum DIO7Configuration()
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.DIO7Configuration();
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Options is forwarded unchanged to the manager's DIO7Configuration(DIO7Enum).
        /// </summary>
        public bool DIO7Configuration(DIO7Enum Options)
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.DIO7Configuration(Options);
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        #endregion XBee User AT Commands - Networking Commands

        #region User AT Commands - IO Sampling Commands

        /// <summary>
        /// Returns the Samples object from the manager's ForceSample as is, read while the manager
        /// is aimed at this node.
        /// </summary>
        public Samples ForceSample()
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.ForceSample();
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Returns the byte array from the manager's XBeeSensorSample as the same reference. Its
        /// layout is decided by the manager.
        /// </summary>
        public byte[] XBeeSensorSample()
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.XBeeSensorSample();
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Returns the ushort from the manager's IOSampleRate().
        /// </summary>
        public ushort IOSampleRate()
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.IOSampleRate();
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// SampleRate is forwarded unchanged, and any range check is left to the manager.
        /// </summary>
        public bool IOSampleRate(ushort SampleRate)
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.IOSampleRate(SampleRate);
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Returns the ushort mask from the manager's IODigitalChangeDetection().
        /// </summary>
        public ushort IODigitalChangeDetection()
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.IODigitalChangeDetection();
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Mask is passed through bit for bit; no bits are cleared or checked here.
        /// </summary>
        public bool IODigitalChangeDetection(ushort Mask)
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.IODigitalChangeDetection(Mask);
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Returns the PWM0Enum from the manager's PWM0Configuration().
        /// </summary>
        public PWM0Enum PWM0Configuration()
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.PWM0Configuration();
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Options is forwarded to the manager's PWM0Configuration(PWM0Enum).
        /// </summary>
        public bool PWM0Configuration(PWM0Enum Options)
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.PWM0Configuration(Options);
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Returns the AD0DIO0Enum from the manager's AD0DIO0Configuration().
        /// </summary>
        public AD0DIO0Enum AD0DIO0Configuration()
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.AD0DIO0Configuration();
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Options is forwarded unchanged, and the manager's bool is returned.
        /// </summary>
        public bool AD0DIO0Configuration(AD0DIO0Enum Options)
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.AD0DIO0Configuration(Options);
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Returns the AD1DIO1Enum from the manager's AD1DIO1Configuration().
        /// </summary>
        public AD1DIO1Enum AD1DIO1Configuration()
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.AD1DIO1Configuration();
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Options is forwarded unchanged to the manager's AD1DIO1Configuration.
        /// </summary>
        public bool AD1DIO1Configuration(AD1DIO1Enum Options)
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.AD1DIO1Configuration(Options);
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Returns the AD2DIO2Enum from the manager's AD2DIO2Configuration().
        /// </summary>
        public AD2DIO2Enum AD2DIO2Configuration()
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.AD2DIO2Configuration();
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Options goes to the manager as given.
        /// </summary>
        public bool AD2DIO2Configuration(AD2DIO2Enum Options)
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.AD2DIO2Configuration(Options);
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Returns the AD3DIO3Enum from the manager's AD3DIO3Configuration().
        /// </summary>
        public AD3DIO3Enum AD3DIO3Configuration()
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.AD3DIO3Configuration();
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Options is forwarded unchanged to the manager's AD3DIO3Configuration.
        /// </summary>
        public bool AD3DIO3Configuration(AD3DIO3Enum Options)
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.AD3DIO3Configuration(Options);
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Returns the DIO4Enum from the manager's DIO4Configuration().
        /// </summary>
        public DIO4Enum DIO4Configuration()
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.DIO4Configuration();
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Options is forwarded unchanged, and the manager's bool comes back.
        /// </summary>
        public bool DIO4Configuration(DIO4Enum Options)
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.DIO4Configuration(Options);
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Returns the DIO5Enum from the manager's DIO5Configuration().
        /// </summary>
        public DIO5Enum DIO5Configuration()
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.DIO5Configuration();
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Options goes to the manager's DIO5Configuration as given.
        /// </summary>
        public bool DIO5Configuration(DIO5Enum Options)
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.DIO5Configuration(Options);
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        public DIO8Enum DIO8Configuration()
        {
            throw new Exception("DIO8Configuration. This Command is not yet supported.");
        }

        public bool DIO8Configuration(DIO8Enum Options)
        {
            throw new Exception("DIO8Configuration. This Command is not yet supported.");
        }

        /// <summary>
        /// Returns the DIO11Enum from the manager's DIO11Configuration().
        /// </summary>
        public DIO11Enum DIO11Configuration()
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.DIO11Configuration();
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Options is forwarded unchanged to the manager's DIO11Configuration.
        /// </summary>
        public bool DIO11Configuration(DIO11Enum Options)
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.DIO11Configuration(Options);
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Returns the DIO12Enum from the manager's DIO12Configuration().
        /// </summary>
        public DIO12Enum DIO12Configuration()
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.DIO12Configuration();
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Options is forwarded unchanged, and the manager's bool is returned.
        /// </summary>
        public bool DIO12Configuration(DIO12Enum Options)
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.DIO12Configuration(Options);
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        public DIO13Enum DIO13Configuration()
        {
            throw new Exception("DIO13Configuration. This Command is not yet supported.");
        }

        public bool DIO13Configuration(DIO13Enum Options)
        {
            throw new Exception("DIO13Configuration. This Command is not yet supported.");
        }

        #endregion User AT Commands - IO Sampling Commands

        #region User AT Commands - I/O Commands

        /// <summary>
        /// Returns the ushort from the manager's AssociateLEDBlinkTime().
        /// </summary>
        public ushort AssociateLEDBlinkTime()
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.AssociateLEDBlinkTime();
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Time is forwarded unchanged, with no range check in this class.
        /// </summary>
        public bool AssociateLEDBlinkTime(ushort Time)
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.AssociateLEDBlinkTime(Time);
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Returns the ushort from the manager's PullUpResistor().
        /// </summary>
        public ushort PullUpResistor()
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.PullUpResistor();
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Status is passed through bit for bit to the manager's PullUpResistor(ushort).
        /// </summary>
        public bool PullUpResistor(ushort Status)
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.PullUpResistor(Status);
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Returns the ushort from the manager's RSSIPWMTimer().
        /// </summary>
        public ushort RSSIPWMTimer()
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.RSSIPWMTimer();
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Time is forwarded unchanged to the manager's RSSIPWMTimer(ushort).
        /// </summary>
        public bool RSSIPWMTimer(ushort Time)
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.RSSIPWMTimer(Time);
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Button is forwarded unchanged to the manager's CommissioningPushbutton. There is no
        /// reading overload here.
        /// </summary>
        public bool CommissioningPushbutton(byte Button)
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.CommissioningPushbutton(Button);
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        #endregion User AT Commands - IO Commands

        #region User AT Commands - Diagnostic Commands

        /// <summary>
        /// Returns the ushort from the manager's SupplyVoltage. There is no setter here.
        /// </summary>
        public ushort SupplyVoltage()
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.SupplyVoltage();
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Returns the ushort from the manager's SupplyVoltageThreshold().
        /// </summary>
        public ushort SupplyVoltageThreshold()
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.SupplyVoltageThreshold();
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Voltage is forwarded unchanged, and the manager's bool is returned.
        /// </summary>
        public bool SupplyVoltageThreshold(ushort Voltage)
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.SupplyVoltageThreshold(Voltage);
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Returns the ushort from the manager's FirmwareVersion() while it is aimed at this node.
        /// </summary>
        public ushort FirmwareVersion()
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.FirmwareVersion();
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Returns the ushort from the manager's HardwareVersion(). Like every remote command here,
        /// it restores the caller's flag and destination before returning.
        /// </summary>
        public ushort HardwareVersion()
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.HardwareVersion();
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        #endregion User AT Commands - Diagnostic Commands

        #region User AT Commands - Sleep Commands

        /// <summary>
        /// Returns the SleepModeEnum from the manager's SleepMode().
        /// </summary>
        public SleepModeEnum SleepMode()
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.SleepMode();
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Mode goes to the manager as given, including an enum value that matches no named member.
        /// </summary>
        public bool SleepMode(SleepModeEnum Mode)
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.SleepMode(Mode);
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Returns the ushort from the manager's NumberOfSleepPeriods().
        /// </summary>
        public ushort NumberOfSleepPeriods()
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.NumberOfSleepPeriods();
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Periods is forwarded unchanged to the manager.
        /// </summary>
        public bool NumberOfSleepPeriods(ushort Periods)
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.NumberOfSleepPeriods(Periods);
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Returns the ushort from the manager's SleepPeriod().
        /// </summary>
        public ushort SleepPeriod()
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.SleepPeriod();
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Time is forwarded unchanged to the manager's SleepPeriod(ushort).
        /// </summary>
        public bool SleepPeriod(ushort Time)
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.SleepPeriod(Time);
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Returns the ushort from the manager's TimeBeforeSleep().
        /// </summary>
        public ushort TimeBeforeSleep()
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.TimeBeforeSleep();
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Time is passed through unchanged, and the manager's bool is returned.
        /// </summary>
        public bool TimeBeforeSleep(ushort Time)
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.TimeBeforeSleep(Time);
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Returns the byte from the manager's SleepOptions().
        /// </summary>
        public byte SleepOptions()
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.SleepOptions();
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Options is forwarded unchanged to the manager's SleepOptions(byte).
        /// </summary>
        public bool SleepOptions(byte Options)
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.SleepOptions(Options);
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Takes a ulong, wider than the other time arguments in this class, and hands it to the
        /// manager's TimeSleep unchanged. There is no reading overload here.
        /// </summary>
        public bool TimeSleep(ulong Time)
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.TimeSleep(Time);
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Returns the ushort from the manager's WakeHost().
        /// </summary>
        public ushort WakeHost()
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.WakeHost();
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Time is forwarded unchanged to the manager's WakeHost(ushort).
        /// </summary>
        public bool WakeHost(ushort Time)
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.WakeHost(Time);
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        /// <summary>
        /// Calls SleepImmediately with the manager aimed at this node and returns its bool. The
        /// caller's settings are restored after the manager returns.
        /// </summary>
        public bool SleepImmediately()
        {
            bool tempRemoteEnable = XDXBeeDeviceManager.RemoteATCmdEnable;
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;

            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.RemoteATCmdEnable = true;

            try
            {
                return XDXBeeDeviceManager.SleepImmediately();
            }

            catch (NotSupportedException NSe)
            {
                throw new NotSupportedException(NSe.Message + "This command is only supported in API operation mode.");
            }

            finally
            {
                XDXBeeDeviceManager.RemoteATCmdEnable = tempRemoteEnable;
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
            }
        }

        #endregion User AT Commands - Sleep Commands

        /// <summary>
        /// Sends RFData to this node with this object's endpoints, cluster and profile. It saves
        /// five manager fields, overwrites them with this object's values, calls the manager's
        /// Transmit, and restores all five in finally.
        /// </summary>
        public TransmitStatus Transmit(byte[] RFData)
        {
            // Declared outside try so it can be returned after finally. The compiler accepts it
            // because the return is reached only when the manager call has completed and assigned
            // it.
            TransmitStatus Status;

            // Only these five fields are saved. RemoteATCmdEnable is neither read nor changed, so
            // Transmit runs with whatever remote mode the caller left.
            ulong tempIEEEAddress = XDXBeeDeviceManager.XDMDestAddr;
            byte tempSourceEP = XDXBeeDeviceManager.XDMSourceEP;
            byte tempDestEP = XDXBeeDeviceManager.XDMDestEP;
            ushort tempClusterId = XDXBeeDeviceManager.XDMClusterId;
            ushort tempProfileId = XDXBeeDeviceManager.XDMProfileId;

            // This object's values replace the manager's for this one call, so two devices on the
            // same manager can send with different endpoints, clusters or profiles without
            // disturbing each other.
            XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
            XDXBeeDeviceManager.XDMSourceEP = XDSourceEP;
            XDXBeeDeviceManager.XDMDestEP = XDDestEP;
            XDXBeeDeviceManager.XDMClusterId = XDClusterId;
            XDXBeeDeviceManager.XDMProfileId = XDProfileId;

            // There is no catch: any exception from the manager passes to the caller with its own
            // type and message, after finally has restored all five fields.
            try
            {
                Status = XDXBeeDeviceManager.Transmit(RFData);
            }

            finally
            {
                XDXBeeDeviceManager.XDMDestAddr = tempIEEEAddress;
                XDXBeeDeviceManager.XDMSourceEP = tempSourceEP;
                XDXBeeDeviceManager.XDMDestEP = tempDestEP;
                XDXBeeDeviceManager.XDMClusterId = tempClusterId;
                XDXBeeDeviceManager.XDMProfileId = tempProfileId;
            }

            // Returned as received. This method does not inspect the status.
            return Status;
        }

        /// <summary>
        /// Encoding.ASCII maps each character outside 0 to 127 to '?' (0x3F), so "Hi" becomes
        /// {0x48, 0x69}, while an accented letter becomes 0x3F. An empty string yields an empty
        /// array. A null string makes GetBytes throw ArgumentNullException before the manager is
        /// touched.
        /// </summary>
        public TransmitStatus Transmit(string RFData)
        {
            return Transmit(Encoding.ASCII.GetBytes(RFData));
        }

        /// <summary>
        /// Wraps the single byte in a one-element array. Example: 0x41 is sent as {0x41}.
        /// </summary>
        public TransmitStatus Transmit(byte RFData)
        {
            return Transmit(new byte[] { RFData });
        }

        /// <summary>
        /// HelperMethods decides the length and byte order of the array; this overload only
        /// forwards its result.
        /// </summary>
        public TransmitStatus Transmit(ushort RFData)
        {
            return Transmit(XDHelperMethods.UshortToByte(RFData));
        }

        /// <summary>
        /// Converted by HelperMethods.UlongToByte, then sent like any other byte array.
        /// </summary>
        public TransmitStatus Transmit(ulong RFData)
        {
            return Transmit(XDHelperMethods.UlongToByte(RFData));
        }

        /// <summary>
        /// Raised from XBeeDeviceReceivePacket. The parameters keep the manager's nullable types,
        /// so subscribers must handle null endpoints, cluster, profile and options.
        /// </summary>
        public delegate void ReceivePacketEventHandler(XBeeDevice sender, byte? SourceEndpoint, byte? DestinationEndpoint, ushort? ClusterID, ushort? ProfileID, ReceiveOptionsEnum? Options, byte[] ReceivedData);
        /// <summary>
        /// Subscribers get only packets whose source address equals XDIEEEAddress; a packet with a
        /// null address never reaches them.
        /// </summary>
        public event ReceivePacketEventHandler ReceivePacket;

        /// <summary>
        /// Matches the manager's IO sample arguments minus the sender, the address and the network
        /// address, which this device already stands for.
        /// </summary>
        public delegate void IOSampleEventHandler(XBeeDevice sender, ReceiveOptionsEnum Options, byte NumberOfSamples, ushort? DigitalMask, byte? AnalogMask, ushort? DigitalSamples, ushort[] AnalogSamples);
        public event IOSampleEventHandler IOSample;

        /// <summary>
        /// Carries the sensor types, readings and nullable temperature, filtered to this node.
        /// </summary>
        public delegate void SensorSampleEventHandler(XBeeDevice sender, ReceiveOptionsEnum Options, SensorTypeEnum[] Sensors, ushort[] Samples, ushort? Temperature);
        public event SensorSampleEventHandler SensorSample;

        /// <summary>
        /// Keeps the announcing node's address fields, because this event fires on every device
        /// whichever node announced.
        /// </summary>
        public delegate void NodeIdentificationEventHandler(XBeeDevice sender, ReceiveOptionsEnum Options, ulong IEEEAddress, ushort NwkAddress, string NodeIdentifier, ushort Parent, NodeTypeEnum DeviceType, SourceEventEnum SourceEvent, ushort ProfileID, ushort ManufacturerID, uint? DeviceTypeID);
        public event NodeIdentificationEventHandler NodeIdentification;

        /// <summary>
        /// Raised only for route records whose address equals XDIEEEAddress.
        /// </summary>
        public delegate void RouteRecordEventHandler(XBeeDevice sender, ReceiveOptionsEnum Options, byte NumberAddresses, ushort[] Addresses);
        public event RouteRecordEventHandler RouteRecord;
    }
}
