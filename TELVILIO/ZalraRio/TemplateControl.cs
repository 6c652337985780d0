using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace ZalraRio
{
	/// <summary>
	/// Control for determining the time period (if any) where recipients may
	/// use an ECC.
	/// </summary>
	public class TemplateControl : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.CheckBox openEnabled;
		private System.Windows.Forms.CheckBox expireEnabled;
		private System.Windows.Forms.DateTimePicker openDate;
		private System.Windows.Forms.DateTimePicker expireDate;
		private System.Windows.Forms.DateTimePicker expireTime;
		private System.Windows.Forms.DateTimePicker openTime;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.ComponentModel.Container components;

		/// <summary>
		/// If true, specifies that there will be a time delay before document opening.
		/// Otherwise, opens as soon as the user finishes using CommandTool.  Use
		/// OpenUntilValue to change the value of the time delay, if used.
		/// </summary>
		public bool OpenUntil
		{
			get { return openEnabled.Checked; }
			set { openEnabled.Checked = value; }
		}

		/// <summary>
		/// If true, specifies that there will be a time limit on document opening.
		/// Otherwise, the document will remain open indefinitely (default).  Use
		/// ExpireOnValue to change expiration time/date, if used.
		/// </summary>
		public bool ExpireOn
		{
			get { return expireEnabled.Checked; }
			set { expireEnabled.Checked = value; }
		}

		/// <summary>
		/// Specifies if there will be a time limit on document availability.  If true,
		/// the ECC will not be allowed to open until the specified time (use OpenUntilValue
		/// to change this setting).  If false, the time limit will be immediate.
		/// </summary>
		[Browsable(false)]
		public DateTime OpenUntilValue
		{
			get
			{
				DateTime dt;
				// The date picker holds midnight of the chosen day. For example, 3 March 00:00
				// plus 14:30 from openTime gives 3 March 14:30.
				dt = openDate.Value;
				return (dt.Add(openTime.Value.TimeOfDay));
			}
			set
			{
				// MinDate is lowered before Value is assigned, because a DateTimePicker rejects a
				// Value below its MinDate.
				if(value.Date < openDate.MinDate)
				{
					openDate.MinDate = value.Date;
				}
				openDate.Value = value.Date;
				// Only the time part of this picker is read back, so its date part can be
				// anything.
				openTime.Value = value;
			}
		}

		/// <summary>
		/// Specifies if there will be a time limit on document availability.  If true,
		/// the ECC will not be allowed to open after the specifie time (use ExpireOn
		/// to change this setting).  If false, the ECC may be used indefinitely.
		/// </summary>
		[Browsable(false)]
		public DateTime ExpireOnValue
		{
			get
			{
				DateTime dt;
				dt = expireDate.Value;
				return (dt.Add(expireTime.Value.TimeOfDay));
			}

			set
			{
				if(value.Date < expireDate.MinDate)
				{
					expireDate.MinDate = value.Date;
				}
				expireDate.Value = value.Date;
				expireTime.Value = value;
			}
		}

		public void SetDefaults(bool open, DateTime openDate, bool expire, DateTime expireDate)
		{
			OpenUntilValue = openDate;
			ExpireOnValue = expireDate;
			openEnabled.Checked = open;
			expireEnabled.Checked = expire;
			// The handlers are called directly because assigning Checked raises no event when the
			// value is unchanged. That would leave the picker enablement and clamping out of step.
			OpenChanged(null,EventArgs.Empty);
			ExpireChanged(null,EventArgs.Empty);
		}

		/// <summary>
		/// Starts off with opening now, expiry a week from now and no limits.
		/// </summary>
		public TemplateControl()
		{
			InitializeComponent();

			// Past days can't be picked. The time pickers get the widest range so any time of day
			// is accepted whatever their date part.
			openDate.MinDate = expireDate.MinDate = DateTime.Today;
			openTime.MinDate = expireTime.MinDate = DateTimePicker.MinDateTime;

			openDate.MaxDate = expireDate.MaxDate =
				openTime.MaxDate = expireTime.MaxDate = DateTimePicker.MaxDateTime;

			OpenUntilValue = DateTime.Now;
			ExpireOnValue = DateTime.Now.AddDays(7.0);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if( disposing && components != null )
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TemplateControl));
			this.openEnabled = new System.Windows.Forms.CheckBox();
			this.expireEnabled = new System.Windows.Forms.CheckBox();
			this.openDate = new System.Windows.Forms.DateTimePicker();
			this.expireDate = new System.Windows.Forms.DateTimePicker();
			this.expireTime = new System.Windows.Forms.DateTimePicker();
			this.openTime = new System.Windows.Forms.DateTimePicker();
			this.label1 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// openEnabled
			// 
			this.openEnabled.BackColor = System.Drawing.Color.Transparent;
			this.openEnabled.Font = new System.Drawing.Font("Microsoft Sans Serif", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(0)));
			this.openEnabled.Location = new System.Drawing.Point(247, 127);
			this.openEnabled.Name = "openEnabled";
			this.openEnabled.Size = new System.Drawing.Size(112, 32);
			this.openEnabled.TabIndex = 0;
			this.openEnabled.Text = "Access begins on:";
			this.openEnabled.UseVisualStyleBackColor = false;
			this.openEnabled.CheckedChanged += new System.EventHandler(this.OpenChanged);
			// 
			// expireEnabled
			// 
			this.expireEnabled.BackColor = System.Drawing.Color.Transparent;
			this.expireEnabled.Font = new System.Drawing.Font("Microsoft Sans Serif", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(0)));
			this.expireEnabled.Location = new System.Drawing.Point(247, 263);
			this.expireEnabled.Name = "expireEnabled";
			this.expireEnabled.Size = new System.Drawing.Size(104, 32);
			this.expireEnabled.TabIndex = 1;
			this.expireEnabled.Text = "Access ends on:";
			this.expireEnabled.UseVisualStyleBackColor = false;
			this.expireEnabled.CheckedChanged += new System.EventHandler(this.ExpireChanged);
			// 
			// openDate
			// 
			this.openDate.Enabled = false;
			this.openDate.Location = new System.Drawing.Point(367, 135);
			this.openDate.Name = "openDate";
			this.openDate.Size = new System.Drawing.Size(224, 20);
			this.openDate.TabIndex = 2;
			this.openDate.ValueChanged += new System.EventHandler(this.OpenTimeChanged);
			// 
			// expireDate
			// 
			this.expireDate.Enabled = false;
			this.expireDate.Location = new System.Drawing.Point(363, 271);
			this.expireDate.Name = "expireDate";
			this.expireDate.Size = new System.Drawing.Size(224, 20);
			this.expireDate.TabIndex = 3;
			this.expireDate.ValueChanged += new System.EventHandler(this.ExpireTimeChanged);
			// 
			// expireTime
			// 
			this.expireTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
			this.expireTime.Location = new System.Drawing.Point(463, 303);
			this.expireTime.Name = "expireTime";
			this.expireTime.ShowUpDown = true;
			this.expireTime.Size = new System.Drawing.Size(128, 20);
			this.expireTime.TabIndex = 10;
			this.expireTime.Value = new System.DateTime(1982, 9, 10, 0, 0, 0, 0);
			this.expireTime.ValueChanged += new System.EventHandler(this.ExpireTimeChanged);
			// 
			// openTime
			// 
			this.openTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
			this.openTime.Location = new System.Drawing.Point(463, 167);
			this.openTime.Name = "openTime";
			this.openTime.ShowUpDown = true;
			this.openTime.Size = new System.Drawing.Size(128, 20);
			this.openTime.TabIndex = 9;
			this.openTime.Value = new System.DateTime(1982, 9, 10, 0, 0, 0, 0);
			this.openTime.ValueChanged += new System.EventHandler(this.OpenTimeChanged);
			// 
			// label1
			// 
			this.label1.BackColor = System.Drawing.Color.Transparent;
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(0)));
			this.label1.Location = new System.Drawing.Point(39, 185);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(136, 200);
			this.label1.TabIndex = 11;
			this.label1.Text = "If you would like to ensure that your secured files may not be accessed until or after a specific time && date, select the option and set the desired time && date.";
			// 
			// label3
			// 
			this.label3.BackColor = System.Drawing.Color.Transparent;
			this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(0)));
			this.label3.Location = new System.Drawing.Point(247, 167);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(208, 48);
			this.label3.TabIndex = 13;
			this.label3.Text = "If checked, no recipients will be able to access any files in the ECC before this" +
				" date";
			// 
			// label4
			// 
			this.label4.BackColor = System.Drawing.Color.Transparent;
			this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(0)));
			this.label4.Location = new System.Drawing.Point(247, 303);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(208, 48);
			this.label4.TabIndex = 15;
			this.label4.Text = "If checked, no recipients will be able to access any files in the ECC after this " +
				"date";
			// 
			// TemplateControl
			// 
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.expireTime);
			this.Controls.Add(this.openTime);
			this.Controls.Add(this.expireDate);
			this.Controls.Add(this.openDate);
			this.Controls.Add(this.expireEnabled);
			this.Controls.Add(this.openEnabled);
			this.Location = new System.Drawing.Point(208, 136);
			this.Name = "TemplateControl";
			this.Size = new System.Drawing.Size(640, 412);
			this.ResumeLayout(false);

		}
		#endregion

		private void OpenChanged(object sender, System.EventArgs e)
		{
			openDate.Enabled = openTime.Enabled = openEnabled.Checked;
			OpenTimeChanged(null,EventArgs.Empty);
		}

		private void ExpireChanged(object sender, System.EventArgs e)
		{
			expireDate.Enabled = expireTime.Enabled = expireEnabled.Checked;
			ExpireTimeChanged(null,EventArgs.Empty);
		}

		/// <summary>
		/// Runs on every change to the open date or time picker. It clamps the start to now and
		/// pushes the expiry forward so the start never falls after the end. Setting OpenUntilValue
		/// here raises this handler again; the second pass finds nothing left to change and stops.
		/// </summary>
		private void OpenTimeChanged(object sender, System.EventArgs e)
		{
			if(!openEnabled.Checked) return;
			if(OpenUntilValue < DateTime.Now) OpenUntilValue = DateTime.Now;
			expireDate.MinDate = OpenUntilValue.Date;
			if(OpenUntilValue > ExpireOnValue) ExpireOnValue = OpenUntilValue;
		}

		/// <summary>
		/// Mirror of OpenTimeChanged for the expiry pickers. It clamps the end to now and pulls the
		/// start back so it never falls after the end.
		/// </summary>
		private void ExpireTimeChanged(object sender, System.EventArgs e)
		{
			if(!expireEnabled.Checked) return;
			if(ExpireOnValue < DateTime.Now) ExpireOnValue = DateTime.Now;
			// The limit includes the time of day, not just the date, so an open date later than
			// the expiry moment is refused.
			openDate.MaxDate = ExpireOnValue;
			if(OpenUntilValue > ExpireOnValue) OpenUntilValue = ExpireOnValue;
		}
	}
}
