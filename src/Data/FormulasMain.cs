/*
 * Supplies a fixed catalog of 59 calculator, table and algorithm pages as one static list of
 * Formulas entries. Each entry pairs an Id with a display Name, a heading and subheading for
 * grouping, a route in RedirectUrl, and icon paths. The icon paths are copied from
 * ElleTecConstants.Icons when the class is first touched. Every entry starts with IsFav false and
 * the unselected FavoriteIcon, so the list carries no favorite state of its own, while Service
 * keeps favorites as rows of the Formulas table in SQLite.
 */
using System;
using System.Collections.Generic;

namespace SharedPages.Data
{
    /// <summary>
    /// Ids span 1 to 61, each used once, with 15 and 49 absent. List order is not Id order (53 to
    /// 55 follow 6, and 58 comes before 43), so lookups must match on Id rather than on position.
    /// HeadingName is set only on some entries, such as the first two for Left Ventricle and Id 33
    /// for Mitral Valve. The rest hold an empty string or, in every prosthetic entry, a single
    /// space, which string.IsNullOrEmpty counts as present but string.IsNullOrWhiteSpace does not.
    /// </summary>
    public static class FormulasMain
    {
        /// <summary>
        /// This is one shared static list instance and it is not readonly, so an Add, Remove or
        /// reorder by any caller is seen by every later reader for the life of the process. Names
        /// are not normalised: several start or end with spaces or a non-breaking space, which
        /// string.Trim removes. Id 45's Name holds sub tags that show as subscripts only when
        /// rendered as markup. The aortic and mitral regurgitation SubHeadingName values appear
        /// both with and without a trailing space, so exact-string grouping splits them. Ids 24 and
        /// 25 give RedirectUrl without a leading slash.
        /// </summary>
        public static List<Formulas> FormulaMainList = new List<Formulas>() {
            new Formulas {  Id = 1,Icon = SharedPages.Data.ElleTecConstants.Icons.CalculatorIcon, Name = "LV linear dimensions", IsFav = false, HeadingName="Left Ventricle", SubHeadingName = "", RedirectUrl = "/lv-dimensions", FavIcon = SharedPages.Data.ElleTecConstants.Icons.FavoriteIcon },
            new Formulas {  Id = 2,Icon = SharedPages.Data.ElleTecConstants.Icons.CalculatorIcon, Name = "LV volumes and ejection fraction ", IsFav = false, HeadingName="Left Ventricle", SubHeadingName = "", RedirectUrl = "/lv-ejection-fraction", FavIcon = SharedPages.Data.ElleTecConstants.Icons.FavoriteIcon },
            new Formulas {  Id = 3,Icon = SharedPages.Data.ElleTecConstants.Icons.CalculatorIcon, Name = "LV mass by linear method and relative wall thickness ", IsFav = false, HeadingName="", SubHeadingName = "LV Mass", RedirectUrl = "/lv-mass-linear", FavIcon = SharedPages.Data.ElleTecConstants.Icons.FavoriteIcon },
            new Formulas {  Id = 4, Icon = SharedPages.Data.ElleTecConstants.Icons.CalculatorIcon, Name = "LV mass by 2D method", IsFav = false, HeadingName="", SubHeadingName = "LV Mass", RedirectUrl = "/lv-mass-2d", FavIcon = SharedPages.Data.ElleTecConstants.Icons.FavoriteIcon },
            new Formulas {  Id = 5,Icon = SharedPages.Data.ElleTecConstants.Icons.TableIcon, Name = "RV dimensions\u00A0", IsFav = false, HeadingName="Right Ventricle", SubHeadingName = "", RedirectUrl = "/rv-dimensions", FavIcon = SharedPages.Data.ElleTecConstants.Icons.FavoriteIcon },
            new Formulas {  Id = 6, Icon = SharedPages.Data.ElleTecConstants.Icons.TableIcon, Name = " Normal values for parameters of RV function", IsFav = false, HeadingName="Right Ventricle", SubHeadingName = "", RedirectUrl = "/rv-function", FavIcon = SharedPages.Data.ElleTecConstants.Icons.FavoriteIcon },
            new Formulas {  Id = 53,Icon = SharedPages.Data.ElleTecConstants.Icons.CalculatorIcon, Name = "RV fractional area change (FAC)", IsFav = false, HeadingName="Right Ventricle", SubHeadingName = "", RedirectUrl = "/rv-fac", FavIcon = SharedPages.Data.ElleTecConstants.Icons.FavoriteIcon },
            new Formulas {  Id = 54,Icon = SharedPages.Data.ElleTecConstants.Icons.CalculatorIcon, Name = " Pulsed Doppler MPI (RIMP) / Tissue Doppler MPI (RIMP)", IsFav = false, HeadingName="Right Ventricle", SubHeadingName = "", RedirectUrl = "/rv-rimp", FavIcon = SharedPages.Data.ElleTecConstants.Icons.FavoriteIcon },
            new Formulas {  Id = 55,Icon = SharedPages.Data.ElleTecConstants.Icons.CalculatorIcon, Name = "3D RVEF", IsFav = false, HeadingName="Right Ventricle", SubHeadingName = "", RedirectUrl = "/rv-3d-rvef", FavIcon = SharedPages.Data.ElleTecConstants.Icons.FavoriteIcon },
            new Formulas {  Id = 7,Icon = SharedPages.Data.ElleTecConstants.Icons.CalculatorIcon, Name = "LA Volumes", IsFav = false, HeadingName="Left Atrium", SubHeadingName = "", RedirectUrl = "/la-volumes", FavIcon = SharedPages.Data.ElleTecConstants.Icons.FavoriteIcon },
            new Formulas {  Id = 8, Icon = SharedPages.Data.ElleTecConstants.Icons.CalculatorIcon, Name = "RA linear dimensions", IsFav = false, HeadingName="", SubHeadingName = "RA dimensions & volumes", RedirectUrl = "/ra-dimensions", FavIcon = SharedPages.Data.ElleTecConstants.Icons.FavoriteIcon },
            new Formulas {  Id = 9, Icon = SharedPages.Data.ElleTecConstants.Icons.CalculatorIcon, Name = "RA volume by Single-plane method of disks", IsFav = false, HeadingName="", SubHeadingName = "RA dimensions & volumes", RedirectUrl = "/ra-volume-biplane", FavIcon = SharedPages.Data.ElleTecConstants.Icons.FavoriteIcon },
            new Formulas {  Id = 10,Icon = SharedPages.Data.ElleTecConstants.Icons.CalculatorIcon, Name = "RA volume by area-length method", IsFav = false, HeadingName="", SubHeadingName = "RA dimensions & volumes", RedirectUrl = "/ra-volume-area", FavIcon = SharedPages.Data.ElleTecConstants.Icons.FavoriteIcon },
            new Formulas {  Id = 11,Icon = SharedPages.Data.ElleTecConstants.Icons.CalculatorIcon, Name = "Aortic root dimensions at sinuses of Valsalva based on age group and BSA (nomograms)", IsFav = false, HeadingName="Aorta", SubHeadingName = "", RedirectUrl = "/aorta-root-dimensions-sinuses-valsalva", FavIcon = SharedPages.Data.ElleTecConstants.Icons.FavoriteIcon },
            new Formulas {  Id = 12,Icon = SharedPages.Data.ElleTecConstants.Icons.CalculatorIcon, Name = "Aortic root dimensions at multiple levels based on gender and indexed for BSA", IsFav = false, HeadingName="Aorta", SubHeadingName = "", RedirectUrl = "/aorta-root-dimensions-multiple-levels", FavIcon = SharedPages.Data.ElleTecConstants.Icons.FavoriteIcon },
            new Formulas {  Id = 13, Icon = SharedPages.Data.ElleTecConstants.Icons.CalculatorIcon, Name = "Z-scores for aortic root dimensions in persons ≥15 years of age", IsFav = false, HeadingName="Aorta", SubHeadingName = "", RedirectUrl = "/aorta-z-scores", FavIcon = SharedPages.Data.ElleTecConstants.Icons.FavoriteIcon },



            new Formulas {  Id = 14, Icon = SharedPages.Data.ElleTecConstants.Icons.CalculatorIcon, Name = "Aortic stenosis calculator\u00A0", IsFav = false, HeadingName="", SubHeadingName = "Aortic stenosis", RedirectUrl = "/aortic-stenosis", FavIcon = SharedPages.Data.ElleTecConstants.Icons.FavoriteIcon },
            new Formulas {  Id = 16, Icon = SharedPages.Data.ElleTecConstants.Icons.CalculatorIcon, Name = "AVA, indexed AVA, and velocity ratio by VTI", IsFav = false, HeadingName="", SubHeadingName = "Aortic stenosis", RedirectUrl = "/aortic-ava-vr-vti", FavIcon = SharedPages.Data.ElleTecConstants.Icons.FavoriteIcon },
            new Formulas {  Id = 17, Icon = SharedPages.Data.ElleTecConstants.Icons.CalculatorIcon, Name = "AVA, indexed AVA, and velocity ratio by Vmax", IsFav = false, HeadingName="", SubHeadingName = "Aortic stenosis", RedirectUrl = "/aortic-ava-vr-vmax", FavIcon = SharedPages.Data.ElleTecConstants.Icons.FavoriteIcon },
            new Formulas {  Id = 18, Icon = SharedPages.Data.ElleTecConstants.Icons.CalculatorIcon, Name = "Stroke volume, stroke volume index, and cardiac output by VTI", IsFav = false, HeadingName="", SubHeadingName = "Aortic stenosis", RedirectUrl = "/aortic-stroke-vol-vti", FavIcon = SharedPages.Data.ElleTecConstants.Icons.FavoriteIcon },
            new Formulas {  Id = 19, Icon = SharedPages.Data.ElleTecConstants.Icons.AlgorithmIcon, Name = "Integrated, stepwise approach to grading AS severity\u00A0", IsFav = false, HeadingName="", SubHeadingName = "Aortic stenosis", RedirectUrl = "/aortic-as-severity", FavIcon = SharedPages.Data.ElleTecConstants.Icons.FavoriteIcon },
            new Formulas {  Id = 20, Icon = SharedPages.Data.ElleTecConstants.Icons.TableIcon, Name = "Recommendations for grading of AS severity", IsFav = false, HeadingName="", SubHeadingName = "Aortic stenosis", RedirectUrl = "/aortic-grading-as-severity", FavIcon = SharedPages.Data.ElleTecConstants.Icons.FavoriteIcon },
            new Formulas {  Id = 21, Icon = SharedPages.Data.ElleTecConstants.Icons.TableIcon, Name = "Low dose dobutamine protocol \u00A0", IsFav = false, HeadingName="", SubHeadingName = "Aortic stenosis", RedirectUrl = "/aortic-dobutamine-protocol", FavIcon = SharedPages.Data.ElleTecConstants.Icons.FavoriteIcon },

            new Formulas {  Id = 22, Icon = SharedPages.Data.ElleTecConstants.Icons.TableIcon, Name = "Criteria that increase the likelihood of severe AS with low gradient in the presence of preserved EF \u00A0", IsFav = false, HeadingName="", SubHeadingName = "Aortic stenosis", RedirectUrl = "/aortic-criteria-severe-as", FavIcon = SharedPages.Data.ElleTecConstants.Icons.FavoriteIcon },

            new Formulas {  Id = 23, Icon = SharedPages.Data.ElleTecConstants.Icons.AlgorithmIcon, Name = "Algorithm for the integration of multiple parameters of AR severity ", IsFav = false, HeadingName="", SubHeadingName = "Aortic regurgitation ", RedirectUrl = "/aortic-ar-severity", FavIcon = SharedPages.Data.ElleTecConstants.Icons.FavoriteIcon },
            new Formulas {  Id = 24, Icon = SharedPages.Data.ElleTecConstants.Icons.CalculatorIcon, Name = "AR EROA and RVol by PISA method", IsFav = false, HeadingName="", SubHeadingName = "Aortic regurgitation", RedirectUrl = "aortic-eroa-rvol-pisa", FavIcon = SharedPages.Data.ElleTecConstants.Icons.FavoriteIcon },
            new Formulas {  Id = 25, Icon = SharedPages.Data.ElleTecConstants.Icons.CalculatorIcon, Name = "AR regurgitant volume and regurgitant fraction by stroke volume method ", IsFav = false, HeadingName="", SubHeadingName = "Aortic regurgitation", RedirectUrl = "aortic-rvol-rf-stroke", FavIcon = SharedPages.Data.ElleTecConstants.Icons.FavoriteIcon },


            new Formulas {  Id = 26, Icon = SharedPages.Data.ElleTecConstants.Icons.AlgorithmIcon, Name = " Algorithm for the integration of multiple parameters of MR severity ", IsFav = false, HeadingName="", SubHeadingName = "Mitral regurgitation ", RedirectUrl = "/mv-mr-severity", FavIcon = SharedPages.Data.ElleTecConstants.Icons.FavoriteIcon },
            new Formulas {  Id = 27, Icon = SharedPages.Data.ElleTecConstants.Icons.CalculatorIcon, Name = "MR EROA and RVol by PISA method \u00A0", IsFav = false, HeadingName="", SubHeadingName = "Mitral regurgitation", RedirectUrl = "/mv-eroa-rvol-pisa", FavIcon = SharedPages.Data.ElleTecConstants.Icons.FavoriteIcon },
            new Formulas {  Id = 28, Icon = SharedPages.Data.ElleTecConstants.Icons.CalculatorIcon, Name = "MR regurgitant volume and regurgitant fraction by stroke volume Doppler method \u00A0", IsFav = false, HeadingName="", SubHeadingName = "Mitral regurgitation ", RedirectUrl = "/mv-rvol-rf-volume", FavIcon = SharedPages.Data.ElleTecConstants.Icons.FavoriteIcon },
            new Formulas {  Id = 29, Icon = SharedPages.Data.ElleTecConstants.Icons.CalculatorIcon, Name = "MR regurgitant volume and regurgitant fraction by stroke volume volumetric method  \u00A0", IsFav = false, HeadingName="", SubHeadingName = "Mitral regurgitation ", RedirectUrl = "/mv-rvol-rf-volumetric", FavIcon = SharedPages.Data.ElleTecConstants.Icons.FavoriteIcon },
            new Formulas {  Id = 30, Icon = SharedPages.Data.ElleTecConstants.Icons.TableIcon, Name = "Classification of mitral stenosis severity ", IsFav = false, HeadingName="", SubHeadingName = "Mitral stenosis", RedirectUrl = "/mv-classification-ms-severity", FavIcon = SharedPages.Data.ElleTecConstants.Icons.FavoriteIcon },
            new Formulas {  Id = 31, Icon = SharedPages.Data.ElleTecConstants.Icons.CalculatorIcon, Name = "PISA calculator (mitral stenosis)", IsFav = false, HeadingName="", SubHeadingName = "Mitral stenosis", RedirectUrl = "/mv-ms-pisa", FavIcon = SharedPages.Data.ElleTecConstants.Icons.FavoriteIcon },
            new Formulas {  Id = 32, Icon = SharedPages.Data.ElleTecConstants.Icons.CalculatorIcon, Name = "Pressure half-time Calculator\u00A0", IsFav = false, HeadingName="", SubHeadingName = "Mitral stenosis", RedirectUrl = "/mv-pht", FavIcon = SharedPages.Data.ElleTecConstants.Icons.FavoriteIcon },

            new Formulas {  Id = 33, Icon = SharedPages.Data.ElleTecConstants.Icons.CalculatorIcon, Name = "MVA by continuity ", IsFav = false, HeadingName="Mitral Valve", SubHeadingName = "Mitral stenosis", RedirectUrl = "/mv-mva-continuity", FavIcon = SharedPages.Data.ElleTecConstants.Icons.FavoriteIcon },


            new Formulas {  Id = 34, Icon = SharedPages.Data.ElleTecConstants.Icons.AlgorithmIcon, Name = "Algorithm for the integration of multiple parameters of TR severity \u00A0", IsFav = false, HeadingName="", SubHeadingName = "Tricuspid regurgitation", RedirectUrl = "/tricuspid-tr-severity", FavIcon = SharedPages.Data.ElleTecConstants.Icons.FavoriteIcon },
            new Formulas {  Id = 35, Icon = SharedPages.Data.ElleTecConstants.Icons.CalculatorIcon, Name = "TR EROA and RVol by PISA method", IsFav = false, HeadingName="", SubHeadingName = "Tricuspid regurgitation", RedirectUrl = "/tricuspid-eroa-rvol-pisa", FavIcon = SharedPages.Data.ElleTecConstants.Icons.FavoriteIcon },



            new Formulas {  Id = 36, Icon = SharedPages.Data.ElleTecConstants.Icons.TableIcon, Name = "Findings indicative of hemodynamically significant tricuspid stenosis", IsFav = false, HeadingName="", SubHeadingName = "Tricuspid stenosis", RedirectUrl = "/tricuspid-stenosis", FavIcon = SharedPages.Data.ElleTecConstants.Icons.FavoriteIcon },



            new Formulas {  Id = 37, Icon = SharedPages.Data.ElleTecConstants.Icons.TableIcon, Name = "Grading of pulmonic stenosis", IsFav = false, HeadingName="", SubHeadingName = "Pulmonic stenosis", RedirectUrl = "/pulmonic-grading", FavIcon = SharedPages.Data.ElleTecConstants.Icons.FavoriteIcon },
            new Formulas {  Id = 38, Icon = SharedPages.Data.ElleTecConstants.Icons.AlgorithmIcon, Name = " Algorithm for the integration of multiple parameters of PR severity \u00A0", IsFav = false, HeadingName="Pulmonic Valve", SubHeadingName = "Pulmonic regurgitation", RedirectUrl = "/pulmonic-pr-severity", FavIcon = SharedPages.Data.ElleTecConstants.Icons.FavoriteIcon },

//prosthetic


            new Formulas {  Id = 58, Icon = SharedPages.Data.ElleTecConstants.Icons.TableIcon, Name = "Doppler parameters for prosthetic aortic valve function", IsFav = false, HeadingName=" ", SubHeadingName = "Prosthetic aortic valve function", RedirectUrl = "/prosthetic-avf", FavIcon = SharedPages.Data.ElleTecConstants.Icons.FavoriteIcon },


            new Formulas {  Id = 43, Icon = SharedPages.Data.ElleTecConstants.Icons.TableIcon, Name = "Doppler parameters for prosthetic mitral valve function", IsFav = false, HeadingName=" ", SubHeadingName = "Prosthetic mitral valve function", RedirectUrl = "/prosthetic-mv-dysfunction", FavIcon = SharedPages.Data.ElleTecConstants.Icons.FavoriteIcon },

            new Formulas {  Id = 60, Icon = SharedPages.Data.ElleTecConstants.Icons.AlgorithmIcon, Name = "Algorithm for initial evaluation of peak prosthetic aortic jet velocity > 3 m/sec", IsFav = false, HeadingName=" ", SubHeadingName = "Prosthetic aortic valve function", RedirectUrl = "/prosthetic-ajv", FavIcon = SharedPages.Data.ElleTecConstants.Icons.FavoriteIcon },
            new Formulas {  Id = 40, Icon = SharedPages.Data.ElleTecConstants.Icons.AlgorithmIcon, Name = "Prosthetic aortic valve dysfunction", IsFav = false, HeadingName=" ", SubHeadingName = "Prosthetic aortic valve function", RedirectUrl = "/prosthetic-aortic-dysfunction", FavIcon = SharedPages.Data.ElleTecConstants.Icons.FavoriteIcon },

            new Formulas {  Id = 39, Icon = SharedPages.Data.ElleTecConstants.Icons.CalculatorIcon, Name = "Pulmonic regurgitation regurgitant volume and regurgitant fraction by Doppler", IsFav = false, HeadingName="", SubHeadingName = "Pulmonic regurgitation", RedirectUrl = "/pulmonic-rvol-rf-doppler", FavIcon = SharedPages.Data.ElleTecConstants.Icons.FavoriteIcon },
            new Formulas {  Id = 41, Icon = SharedPages.Data.ElleTecConstants.Icons.CalculatorIcon, Name = "EOA and EOA index AV (Patient-Prosthesis Mismatch)", IsFav = false, HeadingName=" ", SubHeadingName = "Prosthetic aortic valve function", RedirectUrl = "/prosthetic-eoa-av", FavIcon = SharedPages.Data.ElleTecConstants.Icons.FavoriteIcon },
            new Formulas {  Id = 42, Icon = SharedPages.Data.ElleTecConstants.Icons.CalculatorIcon, Name = "DVI AV", IsFav = false, HeadingName=" ", SubHeadingName = "Prosthetic aortic valve function", RedirectUrl = "/prosthetic-dvi-av", FavIcon = SharedPages.Data.ElleTecConstants.Icons.FavoriteIcon },
            new Formulas {  Id = 44, Icon = SharedPages.Data.ElleTecConstants.Icons.CalculatorIcon, Name = "EOA and EOA index MV (Patient-Prosthesis Mismatch)\u00A0", IsFav = false, HeadingName=" ", SubHeadingName = "Prosthetic mitral valve function", RedirectUrl = "/prosthetic-eoa-mv", FavIcon = SharedPages.Data.ElleTecConstants.Icons.FavoriteIcon },

            new Formulas {  Id = 47, Icon = SharedPages.Data.ElleTecConstants.Icons.TableIcon, Name = "Echocardiographic criteria for severity of prosthetic mitral valve regurgitation", IsFav = false, HeadingName=" ", SubHeadingName = "Prosthetic mitral valve regurgitation", RedirectUrl = "/prosthetic-mvr", FavIcon = SharedPages.Data.ElleTecConstants.Icons.FavoriteIcon },

            new Formulas {  Id = 61, Icon = SharedPages.Data.ElleTecConstants.Icons.AlgorithmIcon, Name = "Algorithm for the integration of multiple parameters of MR severity after MVR", IsFav = false, HeadingName=" ", SubHeadingName = "Prosthetic mitral valve regurgitation", RedirectUrl = "/prosthetic-mr-severity", FavIcon = SharedPages.Data.ElleTecConstants.Icons.FavoriteIcon },


            new Formulas {  Id = 45, Icon = SharedPages.Data.ElleTecConstants.Icons.CalculatorIcon, Name = " VTI<sub>PrMV</sub> / VTI<sub>LVOT</sub> \u00A0", IsFav = false, HeadingName=" ", SubHeadingName = "Prosthetic mitral valve function", RedirectUrl = "/prosthetic-vti", FavIcon = SharedPages.Data.ElleTecConstants.Icons.FavoriteIcon },
            new Formulas {  Id = 46, Icon = SharedPages.Data.ElleTecConstants.Icons.TableIcon, Name = "Parameters for evaluation of the severity of prosthetic aortic valve regurgitation \u00A0", IsFav = false, HeadingName=" ", SubHeadingName = "Prosthetic aortic valve regurgitation", RedirectUrl = "/prosthetic-avr", FavIcon = SharedPages.Data.ElleTecConstants.Icons.FavoriteIcon },
            new Formulas {  Id = 48, Icon = SharedPages.Data.ElleTecConstants.Icons.TableIcon, Name = "Prosthetic pulmonary valve regurgitation", IsFav = false, HeadingName=" ", SubHeadingName = "Prosthetic pulmonary valve regurgitatio", RedirectUrl = "/prosthetic-pvr", FavIcon = SharedPages.Data.ElleTecConstants.Icons.FavoriteIcon },
            new Formulas {  Id = 50, Icon = SharedPages.Data.ElleTecConstants.Icons.AlgorithmIcon, Name = "Algorithm for the integration of multiple parameters of AR severity after AVR (includes TAVR)", IsFav = false, HeadingName=" ", SubHeadingName = "Prosthetic aortic valve regurgitation", RedirectUrl = "/prosthetic-tavr", FavIcon = SharedPages.Data.ElleTecConstants.Icons.FavoriteIcon },
            new Formulas {  Id = 51, Icon = SharedPages.Data.ElleTecConstants.Icons.AlgorithmIcon, Name = "Residual mitral regurgitation after percutaneous MV repair or replacement ", IsFav = false, HeadingName=" ", SubHeadingName = "Prosthetic mitral valve regurgitation", RedirectUrl = "/prosthetic-mr-mv-replacement", FavIcon = SharedPages.Data.ElleTecConstants.Icons.FavoriteIcon },

            //Diastology
            new Formulas {  Id = 52, Icon = SharedPages.Data.ElleTecConstants.Icons.AlgorithmIcon, Name = "Diastology algorithm", IsFav = false, HeadingName="Diastology", SubHeadingName = "", RedirectUrl = "/lvdf-diastology", FavIcon = SharedPages.Data.ElleTecConstants.Icons.FavoriteIcon },

            //prosthetic valves

            new Formulas {  Id = 56, Icon = SharedPages.Data.ElleTecConstants.Icons.TableIcon, Name = "Doppler parameters suggestive of prosthetic TV stenosis", IsFav = false, HeadingName=" ", SubHeadingName = "Prosthetic tricuspid valve function", RedirectUrl = "/prosthetic-tvd", FavIcon = SharedPages.Data.ElleTecConstants.Icons.FavoriteIcon },


            new Formulas {  Id = 57, Icon = SharedPages.Data.ElleTecConstants.Icons.TableIcon, Name = "Parameters for prosthetic pulmonary valve stenosis", IsFav = false, HeadingName=" ", SubHeadingName = "Prosthetic pulmonary valve function", RedirectUrl = "/prosthetic-pvd", FavIcon = SharedPages.Data.ElleTecConstants.Icons.FavoriteIcon },

            new Formulas {  Id = 59, Icon = SharedPages.Data.ElleTecConstants.Icons.TableIcon, Name = "Grading of TR after TVR or TV repair", IsFav = false, HeadingName=" ", SubHeadingName = "Prosthetic tricuspid valve regurgitation", RedirectUrl = "/prosthetic-tr-tvr", FavIcon = SharedPages.Data.ElleTecConstants.Icons.FavoriteIcon },

};
    }
}
