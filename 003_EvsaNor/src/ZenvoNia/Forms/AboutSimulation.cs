// The add-in's own ZenvoNia.Forms.AboutSimulation (missing from the tree), written from its caller ShowAboutSimulationAction.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZenvoNia.Forms
{
    /// <summary>
    /// The about dialog of process simulation (BPSim): what it does and the product and version
    /// that bring it.
    /// </summary>
    public class AboutSimulation : Form
    {
        public AboutSimulation()
        {
            ZenvoNia.Models.Configuration configuration = ZenvoNia.Models.Configuration.Instance;
            string productName = configuration.GetAppValue("ProductName");

            Text = "About Process Simulation";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            BackColor = Color.White;
            ClientSize = new Size(420, 180);

            Label description = new Label();
            description.Text = "Process simulation runs the processes of the diagram with the BPSim "
                + "scenarios and parameters kept on its shapes, and reports their time, cost and "
                + "resource use. Simulation needs its own subscription." + Environment.NewLine + Environment.NewLine
                + productName + " " + configuration.GetAppValue("Version");
            description.SetBounds(12, 12, 396, 130);

            Button okButton = new Button();
            okButton.Text = "OK";
            okButton.DialogResult = DialogResult.OK;
            okButton.SetBounds(333, 145, 75, 23);

            Controls.AddRange(new Control[] { description, okButton });
            AcceptButton = okButton;
            CancelButton = okButton;
        }
    }
}
