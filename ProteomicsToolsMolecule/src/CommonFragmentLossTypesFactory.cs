/*
 * Builds, caches and hands out LossType objects for neutral losses from fragment ions, and decides
 * for each ion whether a loss may apply. One shared instance holds two fixed tables filled in the
 * private constructor: common losses and legacy ones. New losses are created on demand and cached
 * in a static map keyed by a string: the caller's formula string, a neutral loss's total formula
 * string, or the CLPP ID string of a combined formula. allowLoss compares the given loss with ==
 * against the objects in the common table; any loss matching none of them goes to the
 * modification-specific check.
 */
using FragLib.TransferObjects;
using ProteomicsTools.TransferObjects.SearchEngine.Modification;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
namespace ProteomicsTools.Molecule
{
    /// <summary>
    /// this class is a singleton, old ion series should never be touched
    /// just add a new one
    /// </summary>
    public class CommonFragmentLossTypesFactory
    {
        #region fields
        private static CommonFragmentLossTypesFactory instance;
        private Dictionary<CommonLossTypes, LossType> commonLossTypeDictionary = new Dictionary<CommonLossTypes, LossType>();
        private Dictionary<CommonLossTypes, LossType> legacyLossTypeDictionary = new Dictionary<CommonLossTypes, LossType>();
        /// <summary>
        /// One map serves all getNewLossType overloads, so a raw formula string and a CLPP ID
        /// string that are equal share one entry.
        /// </summary>
        private static ConcurrentDictionary<string, LossType> newLossType = new ConcurrentDictionary<string, LossType>();
        /// <summary>
        /// Keyed by the exact summed DeltaMass of a combination, so two lists whose DeltaMass
        /// values add up to the same double reuse the formula built for the first list.
        /// </summary>
        private ConcurrentDictionary<double, ChemicalFormula> deltamassToChemForm = new ConcurrentDictionary<double, ChemicalFormula>();
        #endregion

        #region constructors
        private CommonFragmentLossTypesFactory()
        {
            // Signed strings such as "+H2+O1" go through ChemicalFormula's split-on-sign parsing,
            // where each term is element letters with an optional count.
            commonLossTypeDictionary[CommonLossTypes.H2O_1] = new LossType(new ChemicalFormula("+H2+O1"), CommonLossTypes.H2O_1);
            commonLossTypeDictionary[CommonLossTypes.NH3_1] = new LossType(new ChemicalFormula("+H3+N1"), CommonLossTypes.NH3_1);
            // The empty formula adds no atoms and no charge, so this loss leaves the fragment
            // unchanged.
            commonLossTypeDictionary[CommonLossTypes.None_0] = new LossType(new ChemicalFormula(), CommonLossTypes.None_0);

            // Legacy entries are reached only through getCommonLossType; getCommonLossTypes
            // returns the common table alone.
            legacyLossTypeDictionary[CommonLossTypes.NH3H2O_2] = new LossType(new ChemicalFormula("+H5+N1+O1"), CommonLossTypes.NH3H2O_2);
            legacyLossTypeDictionary[CommonLossTypes.H3PO4_1] = new LossType(new ChemicalFormula("+H3+O4+P1"), CommonLossTypes.H3PO4_1);
            legacyLossTypeDictionary[CommonLossTypes.Phospho_Threonine] = new LossType(new ChemicalFormula("+H13+C8+N1+O5"), CommonLossTypes.Phospho_Threonine);
        }
        public static void buildInstance()
        {
            if (instance == null)
            {
                CommonFragmentLossTypesFactory.instance = new CommonFragmentLossTypesFactory();
            }
        }
        #endregion

        #region functions
        public LossType[] getCommonLossTypes()
        {
            return commonLossTypeDictionary.Values.ToArray();
        }
        /// <summary>
        /// Creates the shared instance on first use when buildInstance was not called before.
        /// </summary>
        public static CommonFragmentLossTypesFactory getInstance()
        {
            if (instance == null)
            {
                CommonFragmentLossTypesFactory.instance = new CommonFragmentLossTypesFactory();
            }
            return instance;
        }

        /// <summary>
        /// The common table is searched before the legacy one; a value in neither gives null.
        /// </summary>
        public LossType getCommonLossType(CommonLossTypes clt)
        {
            LossType losstype;
            if (commonLossTypeDictionary.TryGetValue(clt, out losstype))
            {
                return losstype;
            }
            else if (legacyLossTypeDictionary.TryGetValue(clt, out losstype))
            {
                return losstype;
            }
            else
                return null;
        }



        /// <summary>
        /// The key is the string exactly as given, so "+H2+O1" and "+O1+H2" make two separate
        /// cached losses, both tagged Other_6.
        /// </summary>
        public LossType getNewLossType(string chemicalFormulaString)
        {
            LossType losstype;
            if (!newLossType.TryGetValue(chemicalFormulaString, out losstype))
            {
                losstype = new LossType(new ChemicalFormula(chemicalFormulaString), CommonLossTypes.Other_6);
                newLossType.TryAdd(chemicalFormulaString, losstype);
            }
            return losstype;
        }

        public LossType getNewLossType(ChemicalFormula chemicalFormula, List<LossType> lossTypesToCombine)
        {
            LossType losstype;
            // CLPPIDString sorts the isotopes before building the key, so a formula's key does not
            // depend on the order in which it was built. It throws ArgumentOutOfRangeException for
            // a formula with nonzero net charge.
            string id = chemicalFormula.CLPPIDString;
            if (!newLossType.TryGetValue(id, out losstype))
            {
                losstype = new LossType(chemicalFormula, lossTypesToCombine);
                newLossType.TryAdd(id, losstype);
            }

            return losstype;
        }

        public LossType getNewLossType(ModificationNeutralLossType neutralLoss)
        {
            LossType losstype;
            if (!newLossType.TryGetValue(neutralLoss.TotalChemicalFormulaString, out losstype))
            {
                losstype = new LossType(new ChemicalFormula(neutralLoss.TotalChemicalFormulaString), CommonLossTypes.Other_6);
                newLossType.TryAdd(neutralLoss.TotalChemicalFormulaString, losstype);
            }
            return losstype;
        }
        /// <summary>
        /// Example: combining the H2O and NH3 losses sums their DeltaMass values. On a cache miss
        /// the formula becomes H5 N1 O1, because ChemicalFormula.add merges counts per isotope, and
        /// its CLPP ID then selects or creates the LossType. An empty list gives a delta mass of 0
        /// and an empty formula.
        /// </summary>
        public LossType getNewLossType(List<LossType> lossTypesToCombine)
        {
            double delmass = 0;
            foreach (var losstype in lossTypesToCombine)
            {
                delmass += losstype.DeltaMass;
            }
            ChemicalFormula cf = null;
            if (!deltamassToChemForm.TryGetValue(delmass, out cf))
            {
                cf = new ChemicalFormula();
                foreach (var losstype in lossTypesToCombine)
                {
                    // ChemicalFormula.add clones an isotope count the first time it sees it and
                    // changes only cf afterwards, so the combined loss types' own formulas are not
                    // modified.
                    cf.add(losstype.LossChemicalFormula);
                }
                deltamassToChemForm.TryAdd(delmass, cf);
            }


            return getNewLossType(cf, lossTypesToCombine);
        }
        public LossType getNoLossLossType()
        {
            return commonLossTypeDictionary[CommonLossTypes.None_0];
        }
        #region allow functions


        public bool allowLoss(LossType losstype, string sequence, IFragmentIon ion, int modPosInSeq = -1, ModificationObject mod = null)
        {
            // Only the none, NH3 and H2O entries of the common table get sequence rules; a legacy
            // loss or a new loss falls through to the modification check.
            if (losstype == commonLossTypeDictionary[CommonLossTypes.None_0])
            {
                return true;
            }
            else if (losstype == commonLossTypeDictionary[CommonLossTypes.NH3_1])
            {
                return allowNH3Loss(sequence, ion);
            }
            else if (losstype == commonLossTypeDictionary[CommonLossTypes.H2O_1])
            {
                return allowH2OLoss(sequence, ion);
            }
            else
            {
                return allowModificationSpecificLoss(sequence, ion, modPosInSeq, mod);
            }
        }
        /// <summary>
        /// check if an NH3 loss should be allowed for this ion based on the sequence
        /// </summary>
        /// <param name="sequence">the peptide sequence (just the aminoacids) for this ion</param>
        /// <param name="ion">the ion, it has position and ionside stored in it, to see what portion of the sequence to check</param>
        /// <returns>true/false</returns>
        private bool allowNH3Loss(string sequence, IFragmentIon ion)
        {
            bool allow = false;
            bool fromLeftSide = IonTypeSide.getInstance().fromLeftSide(ion.Type);
            // A left-side ion at Position p covers indices 0 to p-1, and a right-side ion covers
            // the last p residues. Example: in a 7-residue peptide a right-side ion at position 3
            // scans indices 4 to 6.
            int start = fromLeftSide ? 0 : (sequence.Length - ion.Position);
            int end = fromLeftSide ? ion.Position : sequence.Length;

            // The loop stops at the first Q, N, R or H; O, P and every other residue leave allow
            // false.
            for (int j = start; j < end && !allow; j++)
            {
                switch (sequence[j])
                {
                    case 'Q': //Gln
                        allow = true;
                        break;
                    case 'N': //Asn
                        allow = true;
                        break;
                    case 'R': //Arg
                        allow = true;
                        break;
                    case 'H': //His
                        allow = true;
                        break;
                    case 'O': //Pyl
                        break;
                    case 'P': //Pro
                        break;
                    default:
                        break;
                }
            }
            return allow;
        }
        /// <summary>
        /// check if an H20 loss should be allowed for this ion based on the sequence
        /// </summary>
        /// <param name="sequence">the peptide sequence (just the aminoacids) for this ion</param>
        /// <param name="ion">the ion, it has position and ionside stored in it, to see what portion of the sequence to check</param>
        /// <returns>true/false</returns>
        private bool allowH2OLoss(string sequence, IFragmentIon ion)
        {
            bool allow = false;
            bool fromLeftSide = IonTypeSide.getInstance().fromLeftSide(ion.Type);
            // Same residue window as allowNH3Loss; the loss is allowed once an S or T is found in
            // it.
            int start = fromLeftSide ? 0 : (sequence.Length - ion.Position);
            int end = fromLeftSide ? ion.Position : sequence.Length;

            for (int j = start; j < end && !allow; j++)
            {
                switch (sequence[j])
                {
                    case 'S': //Ser
                        allow = true;
                        break;
                    case 'T': //Thr
                        allow = true;
                        break;
                    default:
                        break;
                }
            }
            return allow;
        }
        private bool allowModificationSpecificLoss(string sequence, IFragmentIon ion, int modPosInSeq, ModificationObject mod)
        {
            bool allow = false;
            // Indexes the sequence at modPosInSeq and calls into mod, so a caller reaching this
            // branch must pass a position inside the sequence and a modification, not the -1 and
            // null defaults of allowLoss.
            string residue = sequence[modPosInSeq].ToString();
            // Only a modification that lists a site-specific loss for this residue can allow the
            // loss.
            if (mod.getSiteSpecificLossType(residue).Count > 0)
            {
                bool fromLeftSide = IonTypeSide.getInstance().fromLeftSide(ion.Type);
                // Allowed for every ion that holds the modified residue: a left-side ion ending at
                // or after it, or a right-side ion starting at or before it. Example: a
                // modification at index 2 of a 7-residue peptide matches left positions from 3 or
                // right positions from 5.
                if (ion.Position >= (fromLeftSide ? (modPosInSeq + 1) : (sequence.Length - modPosInSeq)))
                {
                    allow = true;
                }
            }
            return allow;
        }
        #endregion
        #endregion

    }
}
