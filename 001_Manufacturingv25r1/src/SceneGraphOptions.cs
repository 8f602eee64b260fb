/*
 * A dialog that implements IGraphicsOptions by reporting each checkbox's state through a read-only
 * property, read at the time of access. Faces, edges and curves start checked, while vertices,
 * notes, instances and per-face meshing start unchecked. OK and Cancel set the dialog result and
 * serve as the accept and cancel buttons, so Enter and Escape also close it.
 */
#region Using directives

using System.Windows.Forms;

#endregion

namespace OblaLio.Api.V251.Examples
{
    public class SceneGraphOptions : Form, IGraphicsOptions
    {
        public SceneGraphOptions()
        {
            InitializeComponent();
        }

        #region IGraphicsOptions Members

        public bool ShowFaces
        {
            get { return showFacesCheckBox.Checked; }
        }

        public bool ShowEdges
        {
            get { return showEdgesCheckBox.Checked; }
        }

        public bool ShowVertices
        {
            get { return showVerticesCheckBox.Checked; }
        }

        public bool ShowCurves
        {
            get { return showCurvesCheckBox.Checked; }
        }

        public bool ShowNotes
        {
            get { return showNotesCheckBox.Checked; }
        }

        public bool UseInstances
        {
            get { return useInstancesCheckBox.Checked; }
        }

        public bool MeshEachFace
        {
            get { return meshEachFaceCheckBox.Checked; }
        }

        #endregion

        /// <summary>
        /// The container is disposed only on an explicit dispose and only when it exists. The base
        /// call then releases the form and its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            showEdgesCheckBox = new CheckBox();
            cancelButton = new Button();
            okButton = new Button();
            showFacesCheckBox = new CheckBox();
            showVerticesCheckBox = new CheckBox();
            showCurvesCheckBox = new CheckBox();
            showNotesCheckBox = new CheckBox();
            useInstancesCheckBox = new CheckBox();
            meshEachFaceCheckBox = new CheckBox();
            SuspendLayout();
            showEdgesCheckBox.AutoSize = true;
            showEdgesCheckBox.Checked = true;
            showEdgesCheckBox.CheckState = CheckState.Checked;
            showEdgesCheckBox.Location = new System.Drawing.Point(12, 36);
            showEdgesCheckBox.Name = "showEdgesCheckBox";
            showEdgesCheckBox.Size = new System.Drawing.Size(86, 17);
            showEdgesCheckBox.TabIndex = 0;
            showEdgesCheckBox.Text = "Show Edges";
            showEdgesCheckBox.UseVisualStyleBackColor = true;
            cancelButton.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.Location = new System.Drawing.Point(211, 138);
            cancelButton.Name = "cancelButton";
            cancelButton.Size = new System.Drawing.Size(75, 23);
            cancelButton.TabIndex = 1;
            cancelButton.Text = "Cancel";
            cancelButton.UseVisualStyleBackColor = true;
            okButton.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
            okButton.DialogResult = DialogResult.OK;
            okButton.Location = new System.Drawing.Point(130, 138);
            okButton.Name = "okButton";
            okButton.Size = new System.Drawing.Size(75, 23);
            okButton.TabIndex = 2;
            okButton.Text = "OK";
            okButton.UseVisualStyleBackColor = true;
            showFacesCheckBox.AutoSize = true;
            showFacesCheckBox.Checked = true;
            showFacesCheckBox.CheckState = CheckState.Checked;
            showFacesCheckBox.Location = new System.Drawing.Point(12, 12);
            showFacesCheckBox.Name = "showFacesCheckBox";
            showFacesCheckBox.Size = new System.Drawing.Size(85, 17);
            showFacesCheckBox.TabIndex = 3;
            showFacesCheckBox.Text = "Show Faces";
            showFacesCheckBox.UseVisualStyleBackColor = true;
            showVerticesCheckBox.AutoSize = true;
            showVerticesCheckBox.Location = new System.Drawing.Point(12, 60);
            showVerticesCheckBox.Name = "showVerticesCheckBox";
            showVerticesCheckBox.Size = new System.Drawing.Size(94, 17);
            showVerticesCheckBox.TabIndex = 4;
            showVerticesCheckBox.Text = "Show Vertices";
            showVerticesCheckBox.UseVisualStyleBackColor = true;
            showCurvesCheckBox.AutoSize = true;
            showCurvesCheckBox.Checked = true;
            showCurvesCheckBox.CheckState = CheckState.Checked;
            showCurvesCheckBox.Location = new System.Drawing.Point(12, 84);
            showCurvesCheckBox.Name = "showCurvesCheckBox";
            showCurvesCheckBox.Size = new System.Drawing.Size(89, 17);
            showCurvesCheckBox.TabIndex = 5;
            showCurvesCheckBox.Text = "Show Curves";
            showCurvesCheckBox.UseVisualStyleBackColor = true;
            showNotesCheckBox.AutoSize = true;
            showNotesCheckBox.Location = new System.Drawing.Point(12, 108);
            showNotesCheckBox.Name = "showNotesCheckBox";
            showNotesCheckBox.Size = new System.Drawing.Size(84, 17);
            showNotesCheckBox.TabIndex = 6;
            showNotesCheckBox.Text = "Show Notes";
            showNotesCheckBox.UseVisualStyleBackColor = true;
            useInstancesCheckBox.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
            useInstancesCheckBox.AutoSize = true;
            useInstancesCheckBox.Location = new System.Drawing.Point(165, 12);
            useInstancesCheckBox.Name = "useInstancesCheckBox";
            useInstancesCheckBox.Size = new System.Drawing.Size(94, 17);
            useInstancesCheckBox.TabIndex = 7;
            useInstancesCheckBox.Text = "Use Instances";
            useInstancesCheckBox.UseVisualStyleBackColor = true;
            meshEachFaceCheckBox.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
            meshEachFaceCheckBox.AutoSize = true;
            meshEachFaceCheckBox.Location = new System.Drawing.Point(165, 36);
            meshEachFaceCheckBox.Name = "meshEachFaceCheckBox";
            meshEachFaceCheckBox.Size = new System.Drawing.Size(107, 17);
            meshEachFaceCheckBox.TabIndex = 8;
            meshEachFaceCheckBox.Text = "Mesh Each Face";
            meshEachFaceCheckBox.UseVisualStyleBackColor = true;
            AcceptButton = okButton;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = cancelButton;
            ClientSize = new System.Drawing.Size(298, 173);
            ControlBox = false;
            Controls.Add(meshEachFaceCheckBox);
            Controls.Add(useInstancesCheckBox);
            Controls.Add(showNotesCheckBox);
            Controls.Add(showCurvesCheckBox);
            Controls.Add(showVerticesCheckBox);
            Controls.Add(showFacesCheckBox);
            Controls.Add(okButton);
            Controls.Add(cancelButton);
            Controls.Add(showEdgesCheckBox);
            Name = "SceneGraphOptions";
            Text = "Scene Graph Options";
            ResumeLayout(false);
            PerformLayout();
        }

        private CheckBox showEdgesCheckBox;
        private Button cancelButton;
        private Button okButton;
        private CheckBox showFacesCheckBox;
        private CheckBox showVerticesCheckBox;
        private CheckBox showCurvesCheckBox;
        private CheckBox showNotesCheckBox;
        private CheckBox useInstancesCheckBox;
        private CheckBox meshEachFaceCheckBox;
        private System.ComponentModel.IContainer components = null;
    }
}
