/*
 * Gathers aortic valve inputs and results: body size, LVOT and valve Doppler measurements, heart
 * rate and derived values. Valve area is carried two ways, by VTI and by VMax, each with an
 * indexed form and its own range text. Stroke volume, stroke volume index, cardiac output and
 * cardiac index follow the same value-plus-range pattern.
 */
namespace SharedPages.Models.Arotic_Valve
{
    public class AroticStenosisModel
    {
        /// <summary>
        /// Creating BsaForm here means a new model never starts with a null BsaForm, though the
        /// setter can still replace it.
        /// </summary>
        public AroticStenosisModel() => BsaForm = new BsaForm();

        public BsaForm BsaForm { get; set; }

        /// <summary>
        /// A plain bool, so it reads false until set; it is the only value-type member here that is
        /// not nullable.
        /// </summary>
        public bool VTIRadio { get; set; }

        public double? BsaValue { get; set; }

        public double? LVOTD { get; set; }

        public double? LVOTArea { get; set; }

        public double? LVOTVTI { get; set; }

        public double? LVOTMax { get; set; }

        public double? AroticValveVMax { get; set; }

        public double? AroticValveMean { get; set; }

        public double? AroticValveVTI { get; set; }

        public double? HeartRate { get; set; }

        public double? AvaByVTI { get; set; }

        public double? AvaByVMax { get; set; }

        public double? IndexedAVAVTI { get; set; }

        public double? AorticValocityVTI { get; set; }

        public double? IndexdedAvaVmax { get; set; }

        public double? AorticValocityVmax { get; set; }

        public double? StrokeVolume { get; set; }

        public double? StrokeVolumeIndex { get; set; }

        public double? CardiacOutput { get; set; }

        public double? CardicIndex { get; set; }

        /// <summary>
        /// The range texts are not initialized, so each starts null; each one pairs with the result
        /// of the same name above.
        /// </summary>
        public string AvaByVTIRange { get; set; }

        public string AvaByVMaxRange { get; set; }

        public string IndexedAVAVTIRange { get; set; }

        public string AorticValocityVTIRange { get; set; }

        public string IndexdedAvaVmaxRange { get; set; }

        public string AorticValocityVmaxRange { get; set; }

        public string StrokeVolumeRange { get; set; }

        public string StrokeVolumeIndexRange { get; set; }

        public string CardiacOutputRange { get; set; }

        public string CardicIndexRange { get; set; }
    }
}
