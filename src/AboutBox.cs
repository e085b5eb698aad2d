using System;
using System.Reflection;
using System.Windows.Forms;

namespace SevenDeskBar
{
    /// <summary>
    /// Shows the program's name, version and copyright.
    /// </summary>
    public partial class AboutBox : Form
    {
        public AboutBox()
        {
            InitializeComponent();
            Assembly _TmpAssembly = Assembly.GetExecutingAssembly();
            this.Text = string.Format(this.Text, Application.ProductName);
            labelProductName.Text = Application.ProductName;
            labelVersion.Text = string.Format(labelVersion.Text, _TmpAssembly.GetName().Version);
            labelCopyright.Text = ((AssemblyCopyrightAttribute)Attribute.GetCustomAttribute(_TmpAssembly, typeof(AssemblyCopyrightAttribute))).Copyright;
        }
    }
}
