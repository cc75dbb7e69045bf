/*
 * Row type for the UserDetails table that AppDatabase creates: one record of a user's profile
 * settings and of the measurement inputs kept for each calculation group. The prefixes MR_, TR_,
 * PR_, PM_, AR_LV_, AR_VL_ and AR_M_ split the nullable inputs into groups, and a null value means
 * nothing is stored for that input.
 */
using SQLite;
using System.ComponentModel.DataAnnotations;

namespace SharedPages
{
    public class UserDetails
    {

        /// <summary>
        /// Required is a DataAnnotations check, not a SQLite constraint. With no AutoIncrement, the
        /// Id held in the object, 0 unless set, is the key that gets written.
        /// </summary>
        [Required]
        [PrimaryKey]
        public int Id { get; set; }
        /// <summary>
        /// Gender has no NotNull attribute, so its column accepts NULL even though the property is
        /// declared as a non-nullable string.
        /// </summary>
        public string Gender { get; set; }
        public int? PreferredDecimalMarker { get; set; }
        public bool IsNotifyForPeriod { get; set; }
        /// <summary>
        /// Height, Weight and BSA are plain doubles, so an unset value is stored as 0 rather than
        /// NULL, unlike the nullable inputs.
        /// </summary>
        public double Height { get; set; }
        public double Weight { get; set; }
        public double BSA { get; set; }
        public double? Age { get; set; }
        public double? AroticValveVTI { get; set; }
        public double? LVIDd { get; set; }
        public double? LVOTDiameter { get; set; }
        public double? LVOTVTI { get; set; }
        public double? MitralDiameter { get; set; }
        public double? MitralVTI { get; set; }
        public double? FlowConvergenceRadius { get; set; }
        public double? AliasingVelocity { get; set; }
        public double? PISAVMax { get; set; }
        public double? PISAVTI { get; set; }


        /// <summary>
        /// Fields such as MR_LVOTDiameter are separate columns from LVOTDiameter above, so each
        /// group keeps its own value.
        /// </summary>
        public double? MR_LVOTDiameter { get; set; }
        public double? MRS_LvotArea { get; set; }
        public double? MRS_mitralArea { get; set; }
        public double? MR_LVOTVTI { get; set; }
        public double? MR_MitralDiameter { get; set; }
        public double? MR_MitralVTI { get; set; }
        public double? MR_Distolic { get; set; }
        public double? MR_Systolic { get; set; }
        public double? MR_LVOTD { get; set; }
        public double? MR_LVOTArea { get; set; }
        public double? MR_LVOT { get; set; }
        public double? MR_FlowConvergenceRadius { get; set; }
        public double? MR_AliasingVelocity { get; set; }
        public double? MR_PISAVMax { get; set; }
        public double? MR_PISAVTI { get; set; }
        public double? TR_FlowConvergenceRadius { get; set; }
        public double? TR_AliasingVelocity { get; set; }
        public double? TR_PISAVMax { get; set; }
        public double? TR_PISAVTI { get; set; }
        public double? PR_RVOTDiameter { get; set; }
        public double? PR_RVOTVTI { get; set; }
        public double? PR_LVOTDiameter { get; set; }
        public double? PR_LVOTVTI { get; set; }
        public double? PM_LVOTVTI { get; set; }
        public double? PM_LVOTDiameter { get; set; }
        public double? PM_LVSystolic { get; set; }
        public double? PM_LVDistolic { get; set; }


        public double? AR_LV_RvotDiameter { get; set; }
        public double? AR_LV_RvotArea { get; set; }
        public double? AR_LV_RvotVTI { get; set; }
        public double? AR_LV_LvotDiameter { get; set; }
        public double? AR_LV_LvotArea { get; set; }
        public double? AR_LV_LvotVTI { get; set; }


        public double? AR_VL_LVDistoic { get; set; }
        public double? AR_VL_LVSystolic { get; set; }
        public double? AR_VL_RvotDiameter { get; set; }
        public double? AR_VL_RvotArea { get; set; }
        public double? AR_VL_RvotVTI { get; set; }


        public double? AR_M_MitralDiameter { get; set; }
        public double? AR_M_MitralArea { get; set; }
        public double? AR_M_MAVTI { get; set; }
        public double? AR_M_RvotDiameter { get; set; }
        public double? AR_M_RvotArea { get; set; }
        public double? AR_M_RvotVTI { get; set; }

    }

}
