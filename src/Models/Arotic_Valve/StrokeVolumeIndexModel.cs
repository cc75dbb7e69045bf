/*
 * Holds BSA, LVOT and heart rate inputs together with stroke volume, its index, cardiac output and
 * CardicIndex results, all nullable and left null until set.
 */
namespace SharedPages.Models.Arotic_Valve
{
    public class StrokeVolumeIndexModel
    {
        /// <summary>
        /// Creates BsaForm up front so a new instance starts with a non-null BsaForm.
        /// </summary>
        public StrokeVolumeIndexModel() {
            BsaForm = new BsaForm();
        }

        public BsaForm BsaForm { get; set; }
        public double? BsaValue { get; set; }
        public double? LVOTDiameter { get; set; }
        public double? LVOTArea { get; set; }
        public double? LVOTVit { get; set; }
        public double? HeartRate { get; set; }
        public double? StrokeVolume { get; set; }
        public double? StrokeVolumeIndex { get; set; }
        public double? CardiacOutput { get; set; }
        public double? CardicIndex { get; set; }
    }
}
