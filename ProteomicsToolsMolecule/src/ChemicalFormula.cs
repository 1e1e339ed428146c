using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
namespace ProteomicsTools.Molecule
{
    /// <summary>
    /// A class that contains a dictionary of integers representing the number of atomic isotopes in a molecule
    /// and stores an integer representing the net charge of the molecule.
    /// </summary>
    [Serializable()]
    public class ChemicalFormula
    {
        #region static accessors
        /// <summary>
        /// Mass of one electron in daltons; getMonoisotopicMass subtracts it once per positive
        /// charge and adds it once per negative charge.
        /// </summary>
        public static readonly double ELECTRON_MASS = 0.00054857990946;
        /// <summary>
        /// Splits a signed term such as "13C6" into leading mass number, element letters and
        /// trailing count; a term holding anything more, such as a second element, does not match.
        /// </summary>
        private static Regex massAtomCount = new Regex(@"^(\d*)([a-zA-Z]+)(\d*)$", RegexOptions.Compiled);

        #region regex breakdown
        /// <summary>
        /// A regex for matching the leading isotope of a formula: optional mass number in parenthesis,
        /// element, optional count and optional charge signs
        /// </summary>
        private static Regex isotopeCountRegex = new Regex(@"^(?<mass_number>\(\d+\))(?<element>[A-Z][a-z]*)(?<count>-*\d+)(?<charge>[\+-]*)[A-Z\(]"
                                                                   + "|"
                                                                   + @"^(?<mass_number>\(\d+\))(?<element>[A-Z][a-z]*)(?<count>-*\d+)(?<charge>[\+-]*)$"
                                                                   + "|"
                                                                   + @"^(?<mass_number>\(\d+\))(?<element>[A-Z][a-z]*)(?<charge>[\+-]*)[A-Z\(]"
                                                                   + "|"
                                                                   + @"^(?<mass_number>\(\d+\))(?<element>[A-Z][a-z]*)(?<charge>[\+-]*)$"
                                                                   + "|"
                                                                   + @"^(?<element>[A-Z][a-z]*)(?<count>-*\d+)(?<charge>[\+-]*)[A-Z\(]"
                                                                   + "|"
                                                                   + @"^(?<element>[A-Z][a-z]*)(?<count>-*\d+)(?<charge>[\+-]*)$"
                                                                   + "|"
                                                                   + @"^(?<element>[A-Z][a-z]*)(?<charge>[\+-]*)[A-Z\(]"
                                                                   + "|"
                                                                   + @"^(?<element>[A-Z][a-z]*)(?<charge>[\+-]*)$", RegexOptions.Compiled);
        #endregion
        #endregion


        #region properties
        /// <summary>
        /// The dictionary containing the atomic isotopes (and their associated counts)
        /// that comprise the molecule
        /// </summary>
        private Dictionary<string, IsotopeCount> dic;
        /// <summary>
        /// Keyed by IsotopeCount.ID (mass number then symbol, as "12C"), so each isotope of an
        /// element gets its own entry and repeated isotopes are merged into one count.
        /// </summary>
        public Dictionary<string, IsotopeCount> IsotopeCountDic
        {
            get
            {
                return dic;
            }
            private set
            {
                dic = value;
            }
        }

        public ChemicalFormula()
        {
            this.IsotopeCountDic = new Dictionary<string, IsotopeCount>();
            NetChargeCount = 0;
        }

        public int NetChargeCount { set; get; }

        /// <summary>
        /// A formula starting with '+' or '-' uses the signed-term notation ("+H2+O1", "+C6-13C6");
        /// any other text goes through the compact notation in parse.
        /// </summary>
        public ChemicalFormula(string formula)
        {
            this.IsotopeCountDic = new Dictionary<string, IsotopeCount>();
            NetChargeCount = 0;
            if (formula.StartsWith("+") || formula.StartsWith("-"))
            {
                // Every '+' chunk, split[0] with a leading '-' term included, is split again on
                // '-': its first piece is a plus term (empty for split[0] or a chunk starting
                // with '-') and the others are minus terms.
                string[] split = formula.Split('+');
                for (int i = 0; i < split.Length; i++)
                {
                    // Example: "+C6-13C6" gives split {"", "C6-13C6"}, then split2 {"C6", "13C6"},
                    // which adds C count 6 and 13C count -6.
                    string[] split2 = split[i].Split('-');
                    this.parsePosPart(split2[0]);
                    for (int j = 1; j < split2.Length; j++)
                    {
                        this.parseNegPart(split2[j]);
                    }
                }
            }
            else
            {
                this.parse(formula);
            }
        }

        /// <summary>
        /// Empty pieces are ignored, so consecutive '+' signs or a trailing '+' add nothing.
        /// </summary>
        private void parsePosPart(string pos)
        {
            if (string.IsNullOrEmpty(pos))
            {
            }
            else
            {
                Match match = massAtomCount.Match(pos);
                if (match.Success)
                {
                    string atom = match.Groups[2].Value;
                    int massNumber = 0;
                    if (match.Groups[1].Value == "")
                    {
                        // With no leading mass number the most abundant natural isotope of the
                        // element is used, so "C6" and "12C6" land on the same dictionary key.
                        massNumber = Isotopes.getInstance().getMassNumberOfNaturallyMostAbundantIsotopeByPrimaryIsotopeAtomicSymbol(atom).Value;
                    }
                    else
                    {
                        massNumber = int.Parse(match.Groups[1].Value);
                    }
                    string cnt = match.Groups[3].Value;
                    // A missing count means one atom.
                    int count = getCountFromCountString(cnt);
                    IsotopeCount ic = new IsotopeCount(massNumber, atom, count);
                    if (IsotopeCountDic.ContainsKey(ic.ID))
                    {
                        IsotopeCountDic[ic.ID].add(ic.Count);
                    }
                    else
                    {
                        IsotopeCountDic.Add(ic.ID, ic);
                    }
                }
                else
                {
                    throw new ArgumentException("The positive part of the chemical formula notation is not valid");
                }
            }
        }

        private void parseNegPart(string neg)
        {
            Match match = massAtomCount.Match(neg);
            if (match.Success)
            {
                string atom = match.Groups[2].Value;
                int massNumber = 0;
                if (match.Groups[1].Value == "")
                {
                    massNumber = Isotopes.getInstance().getMassNumberOfNaturallyMostAbundantIsotopeByPrimaryIsotopeAtomicSymbol(atom).Value;
                }
                else
                {
                    massNumber = int.Parse(match.Groups[1].Value);
                }
                string cnt = match.Groups[3].Value;
                // The count is negated so that a '-' term lowers the running total for that
                // isotope.
                int count = -1 * getCountFromCountString(cnt);
                IsotopeCount ic = new IsotopeCount(massNumber, atom, count);
                if (IsotopeCountDic.ContainsKey(ic.ID))
                {
                    IsotopeCountDic[ic.ID].add(ic.Count);
                }
                else
                {
                    IsotopeCountDic.Add(ic.ID, ic);
                }
            }
            else
            {
                throw new ArgumentException("The negative part of the chemical formula notation is not valid");
            }
        }

        /// <summary>
        /// Parses a string which is a chemical formula
        /// </summary>
        /// <param name="chemicalFormula">the chemical formula string (ie 2H3-O)</param>
        public void parse(string chemicalFormula)
        {
            // Each pass strips one leading isotope term; the loop stops when the string is
            // consumed or when a pass fails to shorten it, which guards against an endless loop on
            // a term of zero length.
            int runAway = 0;
            int lastLength = int.MaxValue; //this is a runaway protector for the while loop, if chemicalFormula string is malformed
            while (chemicalFormula.Length > 0 && (lastLength - chemicalFormula.Length) > 0)
            {
                lastLength = chemicalFormula.Length;
                // Every alternative in isotopeCountRegex is anchored at the start and needs either
                // the end of the string or the start of the next term (capital letter or '('), so
                // an unrecognised leading piece throws below instead of being skipped.
                if (isotopeCountRegex.Match(chemicalFormula).Success)
                {
                    string iso = isotopeCountRegex.Match(chemicalFormula).Groups["mass_number"].ToString();
                    string atom = isotopeCountRegex.Match(chemicalFormula).Groups["element"].ToString();
                    string count = isotopeCountRegex.Match(chemicalFormula).Groups["count"].ToString();
                    string charge = isotopeCountRegex.Match(chemicalFormula).Groups["charge"].ToString();
                    // The consumed length is rebuilt from the captured groups, as the lookahead
                    // character of the next term is matched but must stay in the string. Example:
                    // "(13)C6H12" drops "(13)C6" (6 characters) and leaves "H12".
                    int length = iso.Length + atom.Length + count.Length + charge.Length;
                    chemicalFormula = chemicalFormula.Substring(length, chemicalFormula.Length - length);
                    int cnt = getCountFromCountString(count);
                    int isoNumber = getMassNumberFromMassNumberString(iso, atom);
                    IsotopeCount ic = new IsotopeCount(isoNumber, atom, cnt);
                    //add the pair to our current list
                    if (IsotopeCountDic.ContainsKey(ic.ID)) // if we've seen this element-isotope pair before
                    {
                        IsotopeCountDic[ic.ID].add(ic.Count);
                    }
                    else // otherwise add it to the dictionary
                    {
                        IsotopeCountDic.Add(ic.ID, ic);
                    }
                    //charge
                    NetChargeCount += getNetChargeFromChargeString(charge);
                }
                else
                {
                    throw new System.ArgumentException("this part of the chemical formula notation is not valid: '" + chemicalFormula + "'");
                }
                runAway++;
            }


        }

        /// <summary>
        /// gets the net charge from a charge string (+++)
        /// </summary>
        /// <param name="charge"></param>
        /// <returns></returns>
        private static int getNetChargeFromChargeString(string charge)
        {
            int netcharge = 0;
            foreach (char c in charge)
            {
                if (c.Equals('+'))
                {
                    netcharge += 1;
                }
                else if (c.Equals('-'))
                {
                    netcharge -= 1;
                }
                else
                {
                    throw new ArgumentException("charge string is not properly formated: " + charge);
                }
            }
            return netcharge;
        }

        /// <summary>
        /// gets the integer count of the isotope from the count string 
        /// </summary>
        /// <param name="count">the count string (ie 20)</param>
        /// <returns>(ie 20)</returns>
        private static int getCountFromCountString(string count)
        {
            // An empty count string means one atom; a count with a leading minus such as "-2" is
            // parsed as negative by int.Parse.
            if (count.Length == 0)
            {
                return 1;
            }
            else
            {
                return int.Parse(count);
            }
        }

        /// <summary>
        /// gets the integer mass number of the isotope from the count string 
        /// 
        /// if not specified, uses the 
        /// the naturally most abundant isotope of the element
        /// </summary>
        /// <param name="isotope">the isotope string (ie (20))</param>
        /// <param name="element"> the element (ie C)</param>
        /// <returns>the mass number</returns>
        private static int getMassNumberFromMassNumberString(string isotope, string element)
        {
            // An empty mass number falls back to the most abundant natural isotope of the element.
            if (isotope.Length == 0)
            {


                return Isotopes
                    .getInstance().getMassNumberOfNaturallyMostAbundantIsotopeByPrimaryIsotopeAtomicSymbol(element).Value;
            }
            else if (isotope.Length > 2)
            {
                return int.Parse(isotope.Substring(1, isotope.Length - 2));
            }
            else
            {
                throw new System.ArgumentException("could not parse mass number: " + isotope);
            }
        }
        /// <summary>
        /// Any exception during construction, including a null or malformed formula, counts as
        /// invalid.
        /// </summary>
        public static bool isValid(string formula)
        {
            try
            {
                new ChemicalFormula(formula);
                return true;
            }
            catch
            {
                return false;
            }
        }

        #region string accessors
        /// <summary>
        /// Isotopes come out in dictionary order and isotopes with a zero count print nothing, so
        /// two equal formulas may print differently depending on the order their terms were added.
        /// </summary>
        public string String
        {
            get
            {
                string s = "";
                foreach (string id in IsotopeCountDic.Keys)
                {
                    s += IsotopeCountDic[id].String;
                }
                // add the char
                s += NetChargeString;
                return s;
            }
            private set
            {
                throw new NotImplementedException("cannot set String");
            }
        }

        /// <summary>
        /// Sorting by IsotopeCount.CompareTo puts positive counts first, each group ordered by
        /// element symbol and then mass number, so equal formulas produce the same string whatever
        /// order they were built in; getNewLossType uses this string as a cache key.
        /// </summary>
        public string CLPPIDString
        {
            get
            {
                // Charge has no place in this notation, so a charged formula throws instead of
                // having its charge silently dropped.
                if (NetChargeCount == 0)
                {
                    List<IsotopeCount> ics = IsotopeCountDic.Values.ToList();
                    ics.Sort();
                    string s = "";
                    foreach (IsotopeCount ic in ics)
                    {
                        s += IsotopeCountDic[ic.ID].CLPPIDString;
                    }
                    return s;
                }
                else
                {
                    throw new ArgumentOutOfRangeException("cannot convert charged molecule to delta chemical formula for CLPPIDString");
                }
            }
            private set
            {
                throw new NotImplementedException("cannot set delta chemical formula for CLPPIDString");
            }
        }

        /// <summary>
        /// Adds another chemical to this one
        /// </summary>
        /// <param name="chemicalFormula">the other chemical as a string</param>
        public void add(string chemicalFormula)
        {
            ChemicalFormula cf = new ChemicalFormula(chemicalFormula);
            add(cf);
        }
        public void subtract(string chemicalFormula)
        {
            ChemicalFormula cf = new ChemicalFormula(chemicalFormula);
            subtract(cf);
        }
        public void remove(string chemicalFormula)
        {
            ChemicalFormula cf = new ChemicalFormula(chemicalFormula);
            remove(cf);
        }
        /// <summary>
        /// Adds another chemical to this one
        /// </summary>
        /// <param name="chemicalFormula">the other chemical as a ChemicalFormula Object</param>
        public void add(ChemicalFormula chemicalFormula)
        {
            foreach (string s in chemicalFormula.IsotopeCountDic.Keys)
            {
                add(chemicalFormula.IsotopeCountDic[s]);
            }
            NetChargeCount += chemicalFormula.NetChargeCount;
        }
        public void subtract(ChemicalFormula chemicalFormula)
        {
            foreach (string s in chemicalFormula.IsotopeCountDic.Keys)
            {
                subtract(chemicalFormula.IsotopeCountDic[s]);
            }
            NetChargeCount -= chemicalFormula.NetChargeCount;
        }
        /// <summary>
        /// Per isotope and in the net charge this subtracts like subtract.
        /// </summary>
        public void remove(ChemicalFormula chemicalFormula)
        {
            foreach (string s in chemicalFormula.IsotopeCountDic.Keys)
            {
                remove(chemicalFormula.IsotopeCountDic[s]);
            }
            NetChargeCount -= chemicalFormula.NetChargeCount;
        }
        /// <summary>
        /// A clone is stored the first time, so later changes to this formula's counts never reach
        /// the other formula's IsotopeCount objects.
        /// </summary>
        public void add(IsotopeCount ic)
        {
            IsotopeCount ic2 = null;
            if (IsotopeCountDic.TryGetValue(ic.ID, out ic2))// if we've seen this element-isotope pair before
            {
                ic2.add(ic.Count);
            }
            else // otherwise add it to the dictionary
            {
                ic2 = ic.clone();
                IsotopeCountDic.Add(ic2.ID, ic2);
            }
        }
        /// <summary>
        /// An isotope not already present is stored as a clone with its count negated, so 0 minus n
        /// gives -n.
        /// </summary>
        public void subtract(IsotopeCount ic)
        {
            IsotopeCount ic2 = null;
            if (IsotopeCountDic.TryGetValue(ic.ID, out ic2))// if we've seen this element-isotope pair before
            {
                ic2.subtract(ic.Count);
            }
            else // otherwise add it to the dictionary
            {
                ic2 = ic.clone();
                ic2.Count = -ic2.Count;
                IsotopeCountDic.Add(ic2.ID, ic2);
            }
        }
        public void remove(IsotopeCount ic)
        {
            if (IsotopeCountDic.ContainsKey(ic.ID))// if we've seen this element-isotope pair before
            {
                IsotopeCountDic[ic.ID].remove(ic.Count);
            }
            else // otherwise add it to the dictionary
            {
                IsotopeCount ic2 = ic.clone();
                ic2.Count = ic2.Count * -1;
                IsotopeCountDic.Add(ic2.ID, ic2);
            }
        }

        /// <summary>
        /// Deep copy: every IsotopeCount is cloned, so changing the copy leaves this formula
        /// unchanged.
        /// </summary>
        public ChemicalFormula copy()
        {
            ChemicalFormula cf = new ChemicalFormula();
            foreach (KeyValuePair<string, IsotopeCount> kvp in this.dic)
            {
                cf.dic[kvp.Key] = kvp.Value.clone();
            }
            cf.NetChargeCount = this.NetChargeCount;
            return cf;
        }

        /// <summary>
        /// One sign per unit of charge: +2 gives "++", -3 gives "---", 0 gives an empty string.
        /// </summary>
        public string NetChargeString
        {
            get
            {
                if (NetChargeCount == 0)
                {
                    return "";
                }
                else if (NetChargeCount > 0)
                {
                    return new string('+', System.Math.Abs(NetChargeCount));
                }
                else
                {
                    return new string('-', System.Math.Abs(NetChargeCount));
                }
            }
            private set
            {
                throw new System.NotImplementedException("cannot set NetChargeString, set the NetChargeCount instead");
            }
        }

        public bool hasNegativeIsotopeCounts()
        {
            foreach (string s in IsotopeCountDic.Keys)
            {
                if (IsotopeCountDic[s].Count < 0)
                {
                    return true;
                }
            }

            return false;
        }
        #endregion
        #endregion

        #region functions

        /// <summary>
        /// gets the neutral monoisotopic mass, not the one for understanding experimental results, but
        /// for the underlying molecule before ionization to the detected charge
        /// </summary>
        /// <returns></returns>
        public double? getMonoisotopicMass()
        {

            // Null stays null through nullable addition, so one isotope without a known mass makes
            // the whole result null.
            double? neutralMass = 0;
            foreach (string s in IsotopeCountDic.Keys)
            {
                neutralMass = neutralMass + IsotopeCountDic[s].getMonoisotopicMass();
            }

            // A positive charge means electrons are missing, so their mass is taken off; a charge
            // of +1 lowers the mass by about 0.000549.
            neutralMass = neutralMass + (NetChargeCount * -1 * ELECTRON_MASS);
            return neutralMass;
        }

        public string ToIntMidString()
        {
            double? mass = getMonoisotopicMass();
            if (mass != null)
            {
                return ToIntMidString(mass.Value);
            }
            else
            {
                return double.NaN.ToString();
            }
        }

        /// <summary>
        /// Rounds to the nearest whole number and puts '+' before positive values only; 0 prints as
        /// "0" and negatives keep their own '-'. Example: 15.9949 gives "+16".
        /// </summary>
        public static string ToIntMidString(double mass)
        {
            StringBuilder sb = new StringBuilder();
            if (mass > 0)
            {
                sb.Append("+");
            }
            // Math.Round uses banker's rounding by default, so 2.5 gives "+2".
            sb.Append(((int)Math.Round(mass)).ToString());
            return sb.ToString();
        }

        /// <summary>
        /// gets the total mass number for the chemical formula
        /// how many protons and neutrons in the molecule
        /// </summary>
        /// <returns></returns>
        public int getTotalMassNumber()
        {
            int totalMassNumber = 0;
            foreach (KeyValuePair<string, IsotopeCount> kvp in IsotopeCountDic)
            {
                // Negative counts lower the total, so a label such as "+13C6-C6" contributes 6 *
                // 13 - 6 * 12 = 6.
                totalMassNumber += kvp.Value.MassNumber * kvp.Value.Count;
            }

            return totalMassNumber;
        }

        /// <summary>
        /// for when the chemical formula is meant for isotopic labelling
        /// 
        /// checks that the counts of every element add up to zero, so only isotopes are exchanged
        /// </summary>
        /// <returns></returns>
        public bool isIsotopicLabel()
        {
            // Sums the counts per element: "+13C6-C6" passes, as does an empty formula.
            Dictionary<string, int> elementCount = new Dictionary<string, int>();
            foreach (KeyValuePair<string, IsotopeCount> kvp in IsotopeCountDic)
            {
                int count;
                elementCount.TryGetValue(kvp.Value.PrimaryIsotopeAtomicSymbol, out count);
                elementCount[kvp.Value.PrimaryIsotopeAtomicSymbol] = count + kvp.Value.Count;
            }
            foreach (int count in elementCount.Values)
            {
                if (count != 0)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// gets the number of atoms of a specific element
        /// </summary>
        /// <param name="element">the atom string (ie C)</param>
        /// <returns></returns>
        public int getElementCount(string element)
        {
            int total = 0;
            foreach (string s in IsotopeCountDic.Keys)
            {
                // Sums across all isotopes of the element, so "+13C6-C6" gives 0 for "C".
                if (IsotopeCountDic[s].PrimaryIsotopeAtomicSymbol.Equals(element))
                {
                    total += IsotopeCountDic[s].Count;
                }
            }
            return total;
        }

        /// <summary>
        /// Moves every count onto the most abundant isotope of its element, keeping the charge;
        /// cf.add merges isotopes of one element into a single entry, so "+13C6-C6" gives a zero
        /// carbon count.
        /// </summary>
        public ChemicalFormula getPrimaryIsotopeChemicalFormula()
        {
            ChemicalFormula cf = new ChemicalFormula();
            foreach (string isotopeID in IsotopeCountDic.Keys)
            {
                short maxIso = Isotopes.getInstance().getMassNumberOfNaturallyMostAbundantIsotopeByAtomicSymbol(IsotopeCountDic[isotopeID].PrimaryIsotopeAtomicSymbol).Value;
                IsotopeCount newIsotopeCount = new IsotopeCount(maxIso, IsotopeCountDic[isotopeID].PrimaryIsotopeAtomicSymbol, IsotopeCountDic[isotopeID].Count);
                cf.add(newIsotopeCount);
            }
            cf.NetChargeCount = NetChargeCount;
            return cf;
        }
        #endregion

    }
}
