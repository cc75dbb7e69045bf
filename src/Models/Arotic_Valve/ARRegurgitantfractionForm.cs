/*
 * Holds the inputs and results of a regurgitant fraction form as nullable doubles, which stay null
 * until entered or computed. RFRange and RVolRange are text fields paired with the RF and RVol
 * results.
 */
namespace SharedPages.Models.Arotic_Valve
{
    internal class ARRegurgitantfractionForm
    {
        public double? LVOTDiameter { get; set; }
        public double? LVOTArea { get; set; }
        public double? MitralArea { get; set; }
        public double? MitralDiameter { get; set; }
        public double? LVOTVTI { get; set; }
        public double? MitralAnnulusDiameter { get; set; }
        public double? MitralAnnulusVTI { get; set; }
        public double? RF { get; set; }
        public double? RVol { get; set; }
        public string RFRange { get; set; }
        public string RVolRange { get; set; }
    }
}
