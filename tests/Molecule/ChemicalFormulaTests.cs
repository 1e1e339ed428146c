/*
 * Tests ChemicalFormula. It parses a compact notation ("C6H12O6", "(13)C6", trailing "+" or "-"
 * charges) and a signed-term notation ("+C6-13C6") into IsotopeCountDic, keyed by mass number and
 * symbol, plus a net charge. It writes formulas back as String or CLPPIDString. The tests also
 * cover mass queries, label checks and add, subtract and remove, with copy keeping the formulas
 * apart. The count helper reads one isotope's count.
 */
using System;
using System.Linq;
using ProteomicsTools.Molecule;
using Xunit;

namespace Tests.Molecule
{
    public class ChemicalFormulaTests
    {
        /// <summary>
        /// The dictionary indexer throws when the isotope is absent, so this helper is used only
        /// for isotopes expected to be present.
        /// </summary>
        private static int count(ChemicalFormula cf, string id)
        {
            return cf.IsotopeCountDic[id].Count;
        }

        // compact notation
        [Fact]
        public void compactFormulasAreParsed()
        {
            // Bare symbols are stored under the keys "12C", "1H" and "16O".
            ChemicalFormula glucose = new ChemicalFormula("C6H12O6");
            Assert.Equal(new[] { 6, 12, 6 }, new[] { count(glucose, "12C"), count(glucose, "1H"), count(glucose, "16O") });
            // A mass number in parentheses picks the isotope, and no "12C" entry is created beside
            // it.
            ChemicalFormula labelled = new ChemicalFormula("(13)C6H12");
            Assert.Equal(6, count(labelled, "13C"));
            Assert.False(labelled.IsotopeCountDic.ContainsKey("12C"));
            // A trailing "+" counts as one positive charge and does not change the atom counts.
            ChemicalFormula ion = new ChemicalFormula("H2O+");
            Assert.Equal(1, ion.NetChargeCount);
            Assert.Equal(1, count(ion, "16O"));
            Assert.Equal(-2, count(new ChemicalFormula("C-2H"), "12C"));
            // A symbol starting in lower case makes the constructor throw, while isValid reports
            // false for the same text.
            Assert.Throws<ArgumentException>(() => new ChemicalFormula("C6h"));
            Assert.False(ChemicalFormula.isValid("C6h"));
            Assert.False(ChemicalFormula.isValid("Xy2"));
        }

        // signed-term notation
        [Fact]
        public void signedTermFormulasAreParsed()
        {
            ChemicalFormula water = new ChemicalFormula("+H2+O1");
            Assert.Equal(2, count(water, "1H"));
            Assert.Equal(1, count(water, "16O"));
            // In signed terms the mass number comes without parentheses: "+C6-13C6" gives 12C = 6
            // and 13C = -6.
            ChemicalFormula label = new ChemicalFormula("+C6-13C6");
            Assert.Equal(6, count(label, "12C"));
            Assert.Equal(-6, count(label, "13C"));
            ChemicalFormula mixed = new ChemicalFormula("-C6+13C6-H2+O1");
            Assert.Equal(new[] { -6, 6, -2, 1 }, new[] { count(mixed, "12C"), count(mixed, "13C"), count(mixed, "1H"), count(mixed, "16O") });
        }

        // texts
        [Fact]
        public void textsOfAFormula()
        {
            ChemicalFormula cf = new ChemicalFormula("(13)C-6C6");
            // String keeps the written order of the input, while CLPPIDString sorts the terms and
            // writes the signs.
            Assert.Equal("(13)C-6C6", cf.String);
            Assert.Equal("+C6-13C6", cf.CLPPIDString);
            ChemicalFormula anion = new ChemicalFormula("H2O--");
            Assert.Equal("--", anion.NetChargeString);
            Assert.Equal("H2O--", anion.String);
            // A charged formula has no CLPPIDString, and reading it throws.
            Assert.Throws<ArgumentOutOfRangeException>(() => anion.CLPPIDString);
            Assert.Equal("+18", new ChemicalFormula("H2O").ToIntMidString());
        }

        // masses and counts
        [Fact]
        public void massesAndCounts()
        {
            Assert.Equal(18.01056468, new ChemicalFormula("H2O").getMonoisotopicMass().Value, 8);
            // Total mass number is 6*13 - 6*12 = 6. Carbon counts cancel to 0, which makes the
            // formula an isotopic label, while the -6 for 12C is still a negative count.
            ChemicalFormula label = new ChemicalFormula("+13C6-C6");
            Assert.Equal(6, label.getTotalMassNumber());
            Assert.Equal(0, label.getElementCount("C"));
            Assert.True(label.isIsotopicLabel());
            Assert.True(label.hasNegativeIsotopeCounts());
            // No mass is known for (14)C, so the result is null rather than a number.
            Assert.Null(new ChemicalFormula("(14)C").getMonoisotopicMass());
        }

        // arithmetic
        [Fact]
        public void arithmeticOnFormulas()
        {
            // Trace: C6H12O6 minus H2O gives C6H10O5; adding (13)C and removing one C gives
            // C5H10O5(13)C.
            ChemicalFormula cf = new ChemicalFormula("C6H12O6");
            cf.subtract("H2O");
            cf.add(new ChemicalFormula("(13)C"));
            cf.remove("C");
            Assert.Equal("C5H10O5(13)C", cf.String);
            // The copy takes C to C6, drops O entirely when its count reaches zero, and gets N-1.
            // The original stays unchanged, so the two share no counts.
            ChemicalFormula copy = cf.copy();
            copy.add("C");
            copy.subtract(new ChemicalFormula("O5"));
            copy.remove(new ChemicalFormula("N"));
            Assert.Equal("C5H10O5(13)C", cf.String);
            Assert.Equal("C6H10(13)CN-1", copy.String);
            // The primary-isotope form folds (13)C into C, giving 6 + 1 = 7.
            Assert.Equal("C7H10N-1", copy.getPrimaryIsotopeChemicalFormula().String);
        }

        /// <summary>
        /// Empty text and a lone "+" are valid, and so is a mass number of 1. An unknown symbol,
        /// empty parentheses or null all give false without throwing.
        /// </summary>
        [Theory]
        [InlineData("", true)]
        [InlineData("+", true)]
        [InlineData("(1)C", true)]
        [InlineData("Xy", false)]
        [InlineData("+Xy2", false)]
        [InlineData("()C", false)]
        [InlineData(null, false)]
        public void isValidCatchesEveryFailure(string formula, bool valid)
        {
            Assert.Equal(valid, ChemicalFormula.isValid(formula));
        }

        /// <summary>
        /// Each case lacks a symbol where one is needed: a count before a symbol, a mass number
        /// alone, text after the charge, or a signed term with only a number.
        /// </summary>
        [Theory]
        [InlineData("6C")]
        [InlineData("(13)")]
        [InlineData("H2O+x")]
        [InlineData("+6")]
        [InlineData("+H-6")]
        public void malformedTextThrowsArgumentException(string formula)
        {
            Assert.Throws<ArgumentException>(() => new ChemicalFormula(formula));
        }

        /// <summary>
        /// Counts of the same isotope are summed, and a zero count vanishes, so "+C6-C6" becomes
        /// "". "Cl++-" nets to one positive charge. (2)H and (14)C keep their mass numbers because
        /// neither is the most abundant isotope.
        /// </summary>
        [Theory]
        [InlineData("+H2+H1", "H3")]
        [InlineData("+C6-C6", "")]
        [InlineData("-13C2", "(13)C-2")]
        [InlineData("HOH", "H2O")]
        [InlineData("(2)H(14)C", "(2)H(14)C")]
        [InlineData("Cl++-", "Cl+")]
        public void repeatedIsotopesMergeAndOnlyTheMostAbundantGoesWithoutMassNumber(string formula, string text)
        {
            Assert.Equal(text, new ChemicalFormula(formula).String);
        }

        /// <summary>
        /// A count of 1 is left out and -1 is written as a bare "-". A mass number appears only for
        /// an isotope that is not the most abundant. Terms are sorted by element, and "+C3" comes
        /// before "+13C2".
        /// </summary>
        [Theory]
        [InlineData("+C", "+C")]
        [InlineData("+13C", "+13C")]
        [InlineData("+13C2", "+13C2")]
        [InlineData("-13C2", "-13C2")]
        [InlineData("(2)H", "+2H")]
        [InlineData("(13)C2C3H", "+C3+13C2+H")]
        [InlineData("H2O-1C", "+C+H2-O")]
        public void clppidStringSortsAndWritesSignsAndCounts(string formula, string text)
        {
            Assert.Equal(text, new ChemicalFormula(formula).CLPPIDString);
        }

        /// <summary>
        /// Each positive charge takes 0.00054858 off the neutral mass and each negative charge adds
        /// it. "+H2+O1-H2" leaves only the oxygen.
        /// </summary>
        [Theory]
        [InlineData("H2O", 18.01056468)]
        [InlineData("H2O+", 18.0100161)]
        [InlineData("H2O-", 18.01111326)]
        [InlineData("+H2+O1-H2", 15.99491462)]
        public void monoisotopicMassCountsChargeAndNegativeTerms(string formula, double mass)
        {
            Assert.Equal(mass, new ChemicalFormula(formula).getMonoisotopicMass().Value, 8);
        }

        /// <summary>
        /// Glucose gives 6*12 + 12*1 + 6*16 = 180. "+C6-13C6" gives 72 - 78 = -6.
        /// </summary>
        [Theory]
        [InlineData("Te", 130)]
        [InlineData("Cl", 35)]
        [InlineData("C6H12O6", 180)]
        [InlineData("+C6-13C6", -6)]
        public void totalMassNumberUsesTheMostAbundantIsotope(string formula, int massNumber)
        {
            Assert.Equal(massNumber, new ChemicalFormula(formula).getTotalMassNumber());
        }

        /// <summary>
        /// Positive results get a "+" and zero gets no sign. 2.5 giving "+2" shows a midpoint going
        /// to the even neighbour.
        /// </summary>
        [Theory]
        [InlineData(15.9949, "+16")]
        [InlineData(0.0, "0")]
        [InlineData(-18.01, "-18")]
        [InlineData(2.5, "+2")]
        public void toIntMidStringRoundsAndSigns(double mass, string text)
        {
            Assert.Equal(text, ChemicalFormula.ToIntMidString(mass));
        }

        [Fact]
        public void unknownIsotopeMassGivesNaNText()
        {
            // The expected text comes from double.NaN.ToString(), so it follows the current
            // culture rather than a fixed string.
            Assert.Equal(double.NaN.ToString(), new ChemicalFormula("C(14)C").ToIntMidString());
        }

        /// <summary>
        /// The empty formula counts as a label. "+13C6-C5" sums carbon to 1, so it is not one.
        /// </summary>
        [Theory]
        [InlineData("", true)]
        [InlineData("+13C6-C5", false)]
        [InlineData("C", false)]
        public void isIsotopicLabelOnlyWhereEachElementSumsToZero(string formula, bool label)
        {
            Assert.Equal(label, new ChemicalFormula(formula).isIsotopicLabel());
        }

        [Fact]
        public void addedAndSubtractedIsotopesAreCopiesAndChargesFollow()
        {
            ChemicalFormula other = new ChemicalFormula("H2O+");
            ChemicalFormula cf = new ChemicalFormula();
            // Adding and subtracting leave the other formula unchanged. The charge follows too: +1
            // from H2O+ and -1 from subtracting N2+ cancel, so "H3ON-2" has no charge sign.
            cf.add(other);
            cf.add("H");
            cf.subtract(new ChemicalFormula("N2+"));
            Assert.Equal("H2O+", other.String);
            Assert.Equal("H3ON-2", cf.String);
            ChemicalFormula hydronium = new ChemicalFormula("H3O+");
            // remove takes away the charge along with the atom, so H3O+ becomes a neutral H2O.
            hydronium.remove("H+");
            Assert.Equal("H2O", hydronium.String);
            // Opposite counts merge to zero, leaving no negative entry.
            Assert.False(new ChemicalFormula("+C6-C6").hasNegativeIsotopeCounts());
        }

        [Fact]
        public void primaryIsotopeFormulaMergesIsotopesOfAnElement()
        {
            ChemicalFormula primary = new ChemicalFormula("+H2+13C6-C6").getPrimaryIsotopeChemicalFormula();
            // 13C and 12C merge to a count of 0 that stays in the dictionary under "12C" but is
            // left out of String, which leaves "H2".
            Assert.Equal(new[] { "1H", "12C" }, primary.IsotopeCountDic.Keys.ToArray());
            Assert.Equal("H2", primary.String);
            // The net charge survives the merge of isotopes.
            Assert.Equal("CH4+", new ChemicalFormula("(13)CH4+").getPrimaryIsotopeChemicalFormula().String);
        }
    }
}
