namespace SharedPages.Models.Arotic_Valve
{
    /// <summary>
    /// Holds inputs and results for AVA, indexed AVA and velocity ratio from the LVOTVit and
    /// AorticValueVit inputs, each result paired with a text range field.
    /// </summary>
    internal class AVARatioVitForm
    {
        /// <summary>
        /// Creates BsaForm up front so a new instance never has a null BsaForm; BsaValue is a
        /// separate field.
        /// </summary>
        public AVARatioVitForm()
        {
            BsaForm = new BsaForm();
        }

        public BsaForm BsaForm { get; set; }
        public double? BsaValue { get; set; }
        public double? LVOTDiameter { get; set; }
        public double? LVOTArea { get; set; }
        public double? LVOTVit { get; set; }
        public double? AorticValueVit { get; set; }
        public double? AVAValue { get; set; }
        public double? IndexedAVAValue { get; set; }
        public double? velocityRatioValue { get; set; }
        public string AVARange { get; set; }
        public string IndexedAVARange { get; set; }
        public string velocityRatioRange { get; set; }
    }
}
