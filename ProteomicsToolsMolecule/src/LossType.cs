using ProteomicsTools.Molecule;
using System.Collections.Generic;
namespace FragLib.TransferObjects
{
    /// <summary>
    /// the losses CommonFragmentLossTypesFactory knows by name; Other_6 for any other loss
    /// </summary>
    public enum CommonLossTypes
    {
        None_0,
        H2O_1,
        NH3_1,
        NH3H2O_2,
        H3PO4_1,
        Phospho_Threonine,
        Other_6
    }

    /// <summary>
    /// A neutral loss from a fragment ion: its chemical formula and the mass it takes off.
    /// </summary>
    public class LossType
    {
        #region constructors
        public LossType(ChemicalFormula lossChemicalFormula, CommonLossTypes commonLossType)
        {
            LossChemicalFormula = lossChemicalFormula;
            CommonLossType = commonLossType;
        }
        /// <summary>
        /// a loss made of several losses; the formula is their sum and the list is kept
        /// </summary>
        public LossType(ChemicalFormula lossChemicalFormula, List<LossType> lossTypesToCombine)
            : this(lossChemicalFormula, CommonLossTypes.Other_6)
        {
            CombinedLossTypes = lossTypesToCombine;
        }
        #endregion

        #region properties
        public ChemicalFormula LossChemicalFormula { private set; get; }
        public CommonLossTypes CommonLossType { private set; get; }
        /// <summary>
        /// the losses a combined loss was made of, null for a single loss
        /// </summary>
        public List<LossType> CombinedLossTypes { private set; get; }
        /// <summary>
        /// the monoisotopic mass of the loss formula
        /// </summary>
        public double DeltaMass
        {
            get
            {
                return LossChemicalFormula.getMonoisotopicMass().Value;
            }
        }
        #endregion
    }
}
