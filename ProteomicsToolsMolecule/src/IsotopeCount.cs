using System;
namespace ProteomicsTools.Molecule
{
    /// <summary>
    /// A class that stores the number of times an isotope appears in a string or chemical formula
    /// </summary>
    [Serializable()]
    public class IsotopeCount:IComparable
    {
        #region constructors
        /// <summary>
        /// The natural rank is looked up at build time; it stays null for an isotope that
        /// getNaturalIsotopeRankByMassNumberAndPrimaryIsotopeAtomicSymbol does not rank, and later
        /// String and CLPPIDString output depends on it.
        /// </summary>
        public IsotopeCount(int massNumber, string primaryIsotopeAtomicSymbol, int count)
        {
            MassNumber = massNumber;
            PrimaryIsotopeAtomicSymbol = primaryIsotopeAtomicSymbol;
            Count = count;
            NaturalIsotopeRank = Isotopes.getInstance().getNaturalIsotopeRankByMassNumberAndPrimaryIsotopeAtomicSymbol((short)massNumber, primaryIsotopeAtomicSymbol);
        }
        //empty constructor
        private IsotopeCount()
        {

        }
        #endregion

        #region static accessors
        public static readonly char START_MASS_NUMBER_SYMBOL = '(';
        public static readonly char END_MASS_NUMBER_SYMBOL = ')';
        //for the right side not charged
        public static readonly char GENERATION_PLUS_ISOTOPE_SYMBOL = '+';
        //for the left side charged
        public static readonly char GENERATION_MINUS_ISOTOPE_SYMBOL = '-';
        #endregion

        #region properties and accessors

        /// <summary>
        /// The isotope mass number of the molecule
        /// </summary>
        public int MassNumber { set; get; }

        /// <summary>
        /// the element of the isotope
        /// </summary>
        public string PrimaryIsotopeAtomicSymbol { set; get; }

        /// <summary>
        /// the number of times the isotope appears within the molecule
        /// </summary>
        public int Count { set; get; }
        /// <summary>
        /// the natural abundance rank of the isotope (1 is the most abundant), null if unknown
        /// </summary>
        public int? NaturalIsotopeRank { set; get; }

        /// <summary>
        /// for hashing
        /// </summary>
        public string ID
        {
            get
            {
                // Mass number followed by symbol, for example "13C"; this is the key
                // ChemicalFormula uses, and it ignores the count.
                return MassNumber.ToString() + PrimaryIsotopeAtomicSymbol;
            }
            private set
            {
                throw new NotImplementedException("cannot set ID");
            }
        }
        public int SignCompare()
        {
            if (Count > 0)
            {
                return 1;
            }
            else if (Count < 0)
            {
                return -1;
            }
            else
            {
                return 0;
            }
        }

        #region string accessors

        /// <summary>
        /// Copies the stored rank instead of looking it up again through the public constructor.
        /// </summary>
        public IsotopeCount clone()
        {
            IsotopeCount ic = new IsotopeCount();
            ic.MassNumber = MassNumber;
            ic.PrimaryIsotopeAtomicSymbol = PrimaryIsotopeAtomicSymbol;
            ic.Count = Count;
            ic.NaturalIsotopeRank = NaturalIsotopeRank;
            return ic;
        }
        /// <summary>
        /// Does the same as subtract; both lower Count by the given amount.
        /// </summary>
        public void remove(int remove)
        {
            Count -= remove;
        }
        public void add(int add)
        {
            Count += add;
        }
        public void subtract(int subtract)
        {
            Count -= subtract;
        }

        /// <summary>
        /// a string representation of the isotopecount
        /// </summary>
        public string String
        {
            // The mass number is written in parentheses only when the isotope is not the most
            // abundant one, so 12C prints as "C6" and 13C as "(13)C6"; a count of 1 is left out.
            get
            {
                if (Count == 0)
                {
                    return "";
                }
                else
                {
                    string s = "";
                    if (NaturalIsotopeRank != 1 || NaturalIsotopeRank == null)
                    {
                        s += START_MASS_NUMBER_SYMBOL.ToString() + MassNumber
                            + END_MASS_NUMBER_SYMBOL.ToString();
                    }
                    s += PrimaryIsotopeAtomicSymbol;

                    if (!(Count == 1))
                    {
                        s += Count;
                    }

                    return s;
                }
            }
            private set
            {
                throw new NotImplementedException("cannot set String");
            }
        }

        /// <summary>
        /// the element portino of the ID string
        /// </summary>
        public string CLPPIDString
        {
            // Writes the sign and the absolute count, for example -6 of 13C gives "-13C6" and +2
            // of the most abundant H gives "+H2"; unlike String, the mass number has no
            // parentheses.
            get
            {
                if (Count == 0)
                    return "";
                string generationString = CanonicalLinearPolyPeptide.GENERATION_PLUS_ISOTOPE_SYMBOL.ToString();
                //then we're generating the left side of the equation
                if (Count < 0)
                {
                    generationString = CanonicalLinearPolyPeptide.GENERATION_MINUS_ISOTOPE_SYMBOL.ToString();
                }
                //inputting charges or whatever weird isotopes can be a count greater than 1
                if ((NaturalIsotopeRank != 1 || NaturalIsotopeRank == null) && Math.Abs(Count) > 1)
                {
                    //then we need the massnumber
                    return generationString + MassNumber + PrimaryIsotopeAtomicSymbol + Math.Abs(Count);
                }
                else if ((NaturalIsotopeRank != 1 || NaturalIsotopeRank == null) && Math.Abs(Count) == 1)
                {
                    //then we need the mass number and don't need the count
                    return generationString + MassNumber + PrimaryIsotopeAtomicSymbol;
                }
                else if (NaturalIsotopeRank == 1 && Math.Abs(Count) > 1)
                {
                    //then we don't need the mass number and need the count
                    return generationString + PrimaryIsotopeAtomicSymbol + Math.Abs(Count);
                }
                else if (NaturalIsotopeRank == 1 && Math.Abs(Count) == 1)
                {
                    //then we don't need the mass number and don't need the count
                    return generationString + PrimaryIsotopeAtomicSymbol;
                }
                else
                {
                    //then we messed up
                    throw new Exception("could not generate CLPPIDString string for chemical element count");
                }


            }
            private set
            {
                throw new NotImplementedException("cannot set CLPPIDString");
            }
        }
        #endregion
        #endregion


        #region functions
        /// <summary>
        /// Any argument that is not an IsotopeCount makes otherIC null and the next line throws.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj == null)
                return 1;

            IsotopeCount otherIC = obj as IsotopeCount;
            //we only care about this part in the comparator, not the rest of the information stored in the isotopecount
            bool thisIsPos = this.Count >= 0;
            bool otherIsPos = otherIC.Count >= 0;
            if (thisIsPos == otherIsPos)
            {
                if (string.Compare(this.PrimaryIsotopeAtomicSymbol, otherIC.PrimaryIsotopeAtomicSymbol) == 0)
                {
                    if (this.MassNumber > otherIC.MassNumber)
                    {
                        return 1;
                    }
                    else if (this.MassNumber == otherIC.MassNumber)
                    {
                        return 0;
                    }
                    else
                    {
                        return -1;
                    }

                }
                else
                {
                    return string.Compare(this.PrimaryIsotopeAtomicSymbol, otherIC.PrimaryIsotopeAtomicSymbol);
                }
            }
            else if (thisIsPos && !otherIsPos)
            {
                return -1;
            }
            else
            {
                return 1;
            }



        }
        /// <summary>
        /// the neutral monoisotopic mass, not the one for understanding experimental results
        /// </summary>
        /// <returns></returns>
        public double? getMonoisotopicMass()
        {
            // Returns null when the isotope mass is unknown; a negative count gives a negative
            // mass.
            return Count * Isotopes.getInstance().getIsotopicMassByMassNumberAndPrimaryIsotopeAtomicSymbol((short)MassNumber, PrimaryIsotopeAtomicSymbol);
        }        

        #endregion
    }
}
