/*
 * Builds a light grey panel that fills its parent and holds a heading label and two radio buttons,
 * all three with texts taken from the GenericUtility.RM resource strings "commandtype",
 * "scenarios" and "actuator". Each button's Click handler passes a string code to SelectCommand on
 * GenericUtility.p2: "0" for the left button and "1" for the right one. The left button starts
 * checked, but only Click is handled, so nothing reaches SelectCommand until the user clicks a
 * button.
 */
using System;
using System.Text;
using System.Windows.Forms;

using System.Drawing;
using calravia.TiLocalDisplay.Generic;

namespace calravia.TiLocalDisplay.Generic
{
    /// <summary>
    /// Costruisce il pannello chiamato "Comandi" che consente di selezionare il tipo di
    /// dispositivo da configurare, se <see cref="Attuatore">Attuatori</see> oppure
    /// <see cref="Scenario">Scenari</see>.
    /// </summary>
    class MyTypeCommand : Panel
    {
		/// <summary>
		/// The three controls are public fields created together with the panel, so other code can
		/// reach them directly; the constructor only sets their look, position and handlers.
		/// </summary>
		public Label label1 = new Label();
        public Janus.Windows.EditControls.UIRadioButton uiRadioButton1 = new Janus.Windows.EditControls.UIRadioButton();
		public Janus.Windows.EditControls.UIRadioButton uiRadioButton2 = new Janus.Windows.EditControls.UIRadioButton();
		
		/// <summary>
		/// Costruttore: dichiara il pannello.
		/// </summary>
		public MyTypeCommand()
        {
            BackColor = Color.LightGray;
            BorderStyle = BorderStyle.FixedSingle;
            ForeColor = System.Drawing.SystemColors.ControlText;
            Dock = DockStyle.Fill;
			
			Controls.Add(label1);
            Controls.Add(uiRadioButton1);
			Controls.Add(uiRadioButton2);
			
			uiRadioButton2.BackColor = System.Drawing.Color.LightGray;
			uiRadioButton2.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			// Positions are fixed pixels inside the panel: the left button starts at x 10 and is
			// 112 wide, so it ends at 122, which leaves a small gap before this button at x 129.
			uiRadioButton2.Location = new System.Drawing.Point(129, 38);
			uiRadioButton2.Name = "uiRadioButton2";
			uiRadioButton2.Size = new System.Drawing.Size(141, 22);
			uiRadioButton2.TabIndex = 5;
			uiRadioButton2.Text = GenericUtility.RM.GetString("actuator");	
			uiRadioButton2.Click += new System.EventHandler(uiRadioButton2_Click);

			uiRadioButton1.BackColor = System.Drawing.Color.LightGray;
			uiRadioButton1.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			uiRadioButton1.Location = new System.Drawing.Point(10, 38);
			uiRadioButton1.Name = "uiRadioButton1";
			uiRadioButton1.Size = new System.Drawing.Size(112, 22);
			uiRadioButton1.TabIndex = 4;
			uiRadioButton1.Checked = true;
			uiRadioButton1.Text = GenericUtility.RM.GetString("scenarios");
			uiRadioButton1.Click += new System.EventHandler(uiRadioButton1_Click);

            label1.BackColor = System.Drawing.Color.LightGray;
            label1.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label1.Location = new System.Drawing.Point(6, 10);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(264, 26);
            label1.TabIndex = 6;
            label1.Text = GenericUtility.RM.GetString("commandtype");
            label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

        }

        /// <summary>
        /// Runs on every click, including a click on a button that is already checked, so the same
        /// code can be sent again.
        /// </summary>
        private void uiRadioButton1_Click(object sender, EventArgs e)
        {
            GenericUtility.p2.SelectCommand("0");
        }

        private void uiRadioButton2_Click(object sender, EventArgs e)
        {
            GenericUtility.p2.SelectCommand("1");
        }
    }
}
