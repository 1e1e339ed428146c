using System.Collections.Generic;
namespace ProteomicsTools.TransferObjects.SearchEngine.Modification
{
    /// <summary>
    /// a neutral loss that a modification allows
    /// </summary>
    public class ModificationNeutralLossType
    {
        /// <param name="totalChemicalFormulaString">the loss formula, in a notation the ChemicalFormula constructor reads</param>
        public ModificationNeutralLossType(string totalChemicalFormulaString)
        {
            TotalChemicalFormulaString = totalChemicalFormulaString;
        }
        public string TotalChemicalFormulaString { private set; get; }
    }

    /// <summary>
    /// a modification with its neutral losses per residue
    /// </summary>
    public class ModificationObject
    {
        private Dictionary<string, List<ModificationNeutralLossType>> siteSpecificLossTypes;
        /// <param name="siteSpecificLossTypes">the neutral losses keyed by residue, as "S"</param>
        public ModificationObject(Dictionary<string, List<ModificationNeutralLossType>> siteSpecificLossTypes)
        {
            this.siteSpecificLossTypes = siteSpecificLossTypes;
        }
        /// <summary>
        /// the neutral losses at the residue, empty where it has none
        /// </summary>
        public List<ModificationNeutralLossType> getSiteSpecificLossType(string residue)
        {
            List<ModificationNeutralLossType> lossTypes;
            return siteSpecificLossTypes.TryGetValue(residue, out lossTypes) ? lossTypes : new List<ModificationNeutralLossType>();
        }
    }
}
