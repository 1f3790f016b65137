using System;
using System.Windows.Forms;

namespace MellaRa
{
    /// <summary>
    /// The activation dialog: shows the hash code to send to the vendor and takes the user name
    /// and serial that the vendor sends back.
    /// </summary>
    public partial class frmActivate : Form
    {
        private bool _licenseOK = false;

        public frmActivate()
        {
            InitializeComponent();
        }

        public void setHashcode(string hashcode)
        {
            txtHashcode.Text = hashcode;
        }

        public bool LicenseOK()
        {
            return _licenseOK;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            string serial = EnCryptDecrypt.CryptorEngine.Encrypt(txtUsername.Text + "|" + txtHashcode.Text, true);
            if (serial != txtSerial.Text)
            {
                MessageBox.Show("The serial is not valid.", "Activation", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            usage.WriteConfigKey("username", txtUsername.Text);
            usage.WriteConfigKey("hashcode", txtHashcode.Text);
            usage.WriteConfigKey("serial", txtSerial.Text);
            _licenseOK = true;
            DialogResult = DialogResult.OK;
        }
    }
}
