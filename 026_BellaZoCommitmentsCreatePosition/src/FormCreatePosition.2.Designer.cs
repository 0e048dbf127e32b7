using BellaZo.MelnoFen.Lib;
using BellaZo.Commitments.Lib;

namespace BellaZo.Commitments.CreatePosition {
    public partial class FormCreatePosition {
        private System.ComponentModel.IContainer components;
        private MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended _comboBoxCommitmentType;
        private System.Windows.Forms.Label _labelCommitmentType;
        private System.Windows.Forms.Label _labelCommitment;
        private MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended _comboBoxCommitment;
        private Commitments.Lib.ControlPositions _controlPositions;
        private System.Windows.Forms.TableLayoutPanel _tableLayoutPanel;
    }
}
