using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
namespace ProteomicsTools.Molecule
{
    /// <summary>
    /// A singleton over the table of natural isotopes (Isotopes.tsv, embedded in this library):
    /// symbol, mass number, exact mass and natural abundance per row.
    /// </summary>
    public class Isotopes
    {
        #region fields
        private static readonly Isotopes instance = new Isotopes();
        /// <summary>
        /// Per atomic symbol the isotopes (mass number, exact mass), most abundant first.
        /// </summary>
        private Dictionary<string, List<KeyValuePair<short, double>>> isotopesBySymbol;
        #endregion

        #region constructors
        private Isotopes()
        {
            List<string[]> rows = new List<string[]>();
            using (StreamReader reader = new StreamReader(typeof(Isotopes).Assembly.GetManifestResourceStream("Isotopes.tsv")))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if (!line.StartsWith("#"))
                    {
                        rows.Add(line.Split('\t'));
                    }
                }
            }
            isotopesBySymbol = rows.GroupBy(r => r[0]).ToDictionary(g => g.Key, g => g
                .OrderByDescending(r => double.Parse(r[3], CultureInfo.InvariantCulture))
                .Select(r => new KeyValuePair<short, double>(short.Parse(r[1]), double.Parse(r[2], CultureInfo.InvariantCulture)))
                .ToList());
        }
        public static Isotopes getInstance()
        {
            return instance;
        }
        #endregion

        #region functions
        /// <summary>
        /// the mass number of the element's most abundant natural isotope (C gives 12), null for an unknown symbol
        /// </summary>
        public short? getMassNumberOfNaturallyMostAbundantIsotopeByPrimaryIsotopeAtomicSymbol(string primaryIsotopeAtomicSymbol)
        {
            List<KeyValuePair<short, double>> isotopes;
            return isotopesBySymbol.TryGetValue(primaryIsotopeAtomicSymbol, out isotopes) ? isotopes[0].Key : (short?)null;
        }
        public short? getMassNumberOfNaturallyMostAbundantIsotopeByAtomicSymbol(string atomicSymbol)
        {
            return getMassNumberOfNaturallyMostAbundantIsotopeByPrimaryIsotopeAtomicSymbol(atomicSymbol);
        }
        /// <summary>
        /// 1 for the most abundant natural isotope of the element, 2 for the next and so on; null when not in the table
        /// </summary>
        public byte? getNaturalIsotopeRankByMassNumberAndPrimaryIsotopeAtomicSymbol(short massNumber, string primaryIsotopeAtomicSymbol)
        {
            List<KeyValuePair<short, double>> isotopes;
            int index = isotopesBySymbol.TryGetValue(primaryIsotopeAtomicSymbol, out isotopes) ? isotopes.FindIndex(i => i.Key == massNumber) : -1;
            return index < 0 ? (byte?)null : (byte)(index + 1);
        }
        /// <summary>
        /// the exact mass of the isotope in daltons; null when not in the table
        /// </summary>
        public double? getIsotopicMassByMassNumberAndPrimaryIsotopeAtomicSymbol(short massNumber, string primaryIsotopeAtomicSymbol)
        {
            byte? rank = getNaturalIsotopeRankByMassNumberAndPrimaryIsotopeAtomicSymbol(massNumber, primaryIsotopeAtomicSymbol);
            return rank == null ? (double?)null : isotopesBySymbol[primaryIsotopeAtomicSymbol][rank.Value - 1].Value;
        }
        #endregion
    }
}
