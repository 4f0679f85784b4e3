namespace freesoftphone
{
	partial class Form1
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.cs_Phone = new System.Windows.Forms.TextBox();
			this.cs_MakeCall = new System.Windows.Forms.Button();
			this.cs_Release = new System.Windows.Forms.Button();
			this.cs_RegState = new System.Windows.Forms.TextBox();
			this.cs_CallState = new System.Windows.Forms.TextBox();
			this.cs_RegStateLabel = new System.Windows.Forms.Label();
			this.cs_CallStateLabel = new System.Windows.Forms.Label();
			this.cs_Answer = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// cs_Phone
			// 
			this.cs_Phone.Location = new System.Drawing.Point(12, 12);
			this.cs_Phone.Name = "cs_Phone";
			this.cs_Phone.Size = new System.Drawing.Size(100, 20);
			this.cs_Phone.TabIndex = 0;
			// 
			// cs_MakeCall
			// 
			this.cs_MakeCall.Location = new System.Drawing.Point(118, 12);
			this.cs_MakeCall.Name = "cs_MakeCall";
			this.cs_MakeCall.Size = new System.Drawing.Size(75, 23);
			this.cs_MakeCall.TabIndex = 1;
			this.cs_MakeCall.Text = "Make Call";
			this.cs_MakeCall.UseVisualStyleBackColor = true;
			this.cs_MakeCall.Click += new System.EventHandler(this.cs_MakeCall_Click);
			// 
			// cs_Release
			// 
			this.cs_Release.Location = new System.Drawing.Point(118, 41);
			this.cs_Release.Name = "cs_Release";
			this.cs_Release.Size = new System.Drawing.Size(75, 23);
			this.cs_Release.TabIndex = 2;
			this.cs_Release.Text = "Release";
			this.cs_Release.UseVisualStyleBackColor = true;
			this.cs_Release.Click += new System.EventHandler(this.cs_Release_Click);
			// 
			// cs_RegState
			// 
			this.cs_RegState.Location = new System.Drawing.Point(172, 135);
			this.cs_RegState.Name = "cs_RegState";
			this.cs_RegState.Size = new System.Drawing.Size(100, 20);
			this.cs_RegState.TabIndex = 3;
			// 
			// cs_CallState
			// 
			this.cs_CallState.Location = new System.Drawing.Point(172, 161);
			this.cs_CallState.Name = "cs_CallState";
			this.cs_CallState.Size = new System.Drawing.Size(100, 20);
			this.cs_CallState.TabIndex = 4;
			// 
			// cs_RegStateLabel
			// 
			this.cs_RegStateLabel.AutoSize = true;
			this.cs_RegStateLabel.Location = new System.Drawing.Point(77, 138);
			this.cs_RegStateLabel.Name = "cs_RegStateLabel";
			this.cs_RegStateLabel.Size = new System.Drawing.Size(52, 13);
			this.cs_RegStateLabel.TabIndex = 5;
			this.cs_RegStateLabel.Text = "RegState";
			// 
			// cs_CallStateLabel
			// 
			this.cs_CallStateLabel.AutoSize = true;
			this.cs_CallStateLabel.Location = new System.Drawing.Point(77, 164);
			this.cs_CallStateLabel.Name = "cs_CallStateLabel";
			this.cs_CallStateLabel.Size = new System.Drawing.Size(49, 13);
			this.cs_CallStateLabel.TabIndex = 6;
			this.cs_CallStateLabel.Text = "CallState";
			// 
			// cs_Answer
			// 
			this.cs_Answer.Location = new System.Drawing.Point(118, 70);
			this.cs_Answer.Name = "cs_Answer";
			this.cs_Answer.Size = new System.Drawing.Size(75, 23);
			this.cs_Answer.TabIndex = 7;
			this.cs_Answer.Text = "Answer";
			this.cs_Answer.UseVisualStyleBackColor = true;
			this.cs_Answer.Click += new System.EventHandler(this.cs_Answer_Click);
			// 
			// Form1
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(284, 262);
			this.Controls.Add(this.cs_Answer);
			this.Controls.Add(this.cs_CallStateLabel);
			this.Controls.Add(this.cs_RegStateLabel);
			this.Controls.Add(this.cs_CallState);
			this.Controls.Add(this.cs_RegState);
			this.Controls.Add(this.cs_Release);
			this.Controls.Add(this.cs_MakeCall);
			this.Controls.Add(this.cs_Phone);
			this.Name = "Form1";
			this.Text = "Form1";
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.TextBox cs_Phone;
		private System.Windows.Forms.Button cs_MakeCall;
		private System.Windows.Forms.Button cs_Release;
		private System.Windows.Forms.TextBox cs_RegState;
		private System.Windows.Forms.TextBox cs_CallState;
		private System.Windows.Forms.Label cs_RegStateLabel;
		private System.Windows.Forms.Label cs_CallStateLabel;
		private System.Windows.Forms.Button cs_Answer;
	}
}
