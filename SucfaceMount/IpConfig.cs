using System;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;

namespace SucfaceMount
{
    /// <summary>
    /// Asks for the controller's address and port. IpAdd is in the byte order that
    /// new IPAddress(ipAdd) reads, as TcpControler keeps it.
    /// </summary>
    public partial class IpConfig : Form
    {
        System.Resources.ResourceManager LocStrings = new System.Resources.ResourceManager(typeof(MyStrings));

        public uint IpAdd;
        public uint Port;

        public IpConfig(uint ipAdd, uint port)
        {
            InitializeComponent();

            IpAdd = ipAdd;
            Port = port;
            textBoxIpAdd.Text = new IPAddress(ipAdd).ToString();
            textBoxPort.Text = port.ToString();
        }

        /// <summary>
        /// Only a dotted IPv4 address and a port of 1–65535 are taken; otherwise a message says
        /// which is wrong and the dialog stays open.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            IPAddress address;
            ushort port;
            if (textBoxIpAdd.Text.Split('.').Length != 4 || !IPAddress.TryParse(textBoxIpAdd.Text, out address) ||
                address.AddressFamily != AddressFamily.InterNetwork)
            {
                new MyMessageBox(this, LocStrings.GetString("labelIpAddInvalid"), this.Location.X + this.Size.Width / 2, this.Location.Y + this.Size.Height / 2).Show();
                return;
            }
            if (!ushort.TryParse(textBoxPort.Text, out port) || port == 0)
            {
                new MyMessageBox(this, LocStrings.GetString("labelPortInvalid"), this.Location.X + this.Size.Width / 2, this.Location.Y + this.Size.Height / 2).Show();
                return;
            }
            IpAdd = BitConverter.ToUInt32(address.GetAddressBytes(), 0);
            Port = port;
            DialogResult = DialogResult.OK;
        }
    }
}
