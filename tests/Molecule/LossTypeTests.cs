/*
 * Tests CommonFragmentLossTypesFactory. It serves common loss types by enum value, including a
 * no-loss type. It returns one shared instance for equal new loss types made from text, from
 * neutral-loss objects, or from lists of losses. allowLoss decides whether a loss may apply to a
 * fragment ion of a sequence, using the ion type and position, a residue rule for the common water
 * and ammonia objects, and, when passed, a modification and its residue. Ion is a stub holding
 * only a type and position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FragLib.TransferObjects;
using ProteomicsTools.Molecule;
using ProteomicsTools.TransferObjects.SearchEngine.Modification;
using Xunit;

namespace Tests.Molecule
{
    public class LossTypeTests
    {
        private class Ion : IFragmentIon
        {
            public Ion(IonType type, int position)
            {
                Type = type;
                Position = position;
            }
            public int Position { get; }
            public IonType Type { get; }
        }

        /// <summary>
        /// The same factory instance is used by every test through getInstance.
        /// </summary>
        private static readonly CommonFragmentLossTypesFactory factory = CommonFragmentLossTypesFactory.getInstance();
        /// <summary>
        /// Residues by position: P1 Q2 S3 T4 E5 P6 K7, so b ions count from P and y ions from K.
        /// </summary>
        private const string peptide = "PQSTEPK";

        /// <summary>
        /// Maps the given residue to one neutral loss "+H3+P1+O4", which the factory treats the
        /// same way as the text form.
        /// </summary>
        private static ModificationObject phosphoAt(string residue)
        {
            return new ModificationObject(new Dictionary<string, List<ModificationNeutralLossType>>
            {
                { residue, new List<ModificationNeutralLossType> { new ModificationNeutralLossType("+H3+P1+O4") } }
            });
        }

        // loss types
        [Fact]
        public void lossTypesAreServedAndCached()
        {
            LossType water = factory.getCommonLossType(CommonLossTypes.H2O_1);
            LossType ammonia = factory.getCommonLossType(CommonLossTypes.NH3_1);
            // Both sides are sorted by DeltaMass, so only membership is asserted: water, ammonia
            // and no loss, and nothing else.
            Assert.Equal(new[] { water, ammonia, factory.getNoLossLossType() }.OrderBy(l => l.DeltaMass), factory.getCommonLossTypes().OrderBy(l => l.DeltaMass));
            Assert.Equal(18.01056468, water.DeltaMass, 8);
            Assert.Equal(0.0, factory.getNoLossLossType().DeltaMass);
            // H3PO4_1 and NH3H2O_2 are served by getCommonLossType even though getCommonLossTypes
            // leaves them out.
            Assert.Equal("+H3+O4+P", factory.getCommonLossType(CommonLossTypes.H3PO4_1).LossChemicalFormula.CLPPIDString);
            Assert.Equal("+H5+N+O", factory.getCommonLossType(CommonLossTypes.NH3H2O_2).LossChemicalFormula.CLPPIDString);
            Assert.Null(factory.getCommonLossType(CommonLossTypes.Other_6));

            // Equal text gives the same instance, and a loss made from text is tagged Other_6.
            LossType byText = factory.getNewLossType("+C2+H4");
            Assert.Same(byText, factory.getNewLossType("+C2+H4"));
            Assert.Equal(CommonLossTypes.Other_6, byText.CommonLossType);
            ModificationNeutralLossType neutral = new ModificationNeutralLossType("+H3+P1+O4");
            Assert.Same(factory.getNewLossType(neutral), factory.getNewLossType(new ModificationNeutralLossType("+H3+P1+O4")));
            Assert.Equal(97.97689557, factory.getNewLossType(neutral).DeltaMass, 8);

            List<LossType> both = new List<LossType> { water, ammonia };
            // The combined formula is H2O + NH3 = H5NO. A second list with the same members
            // returns the cached instance, whose CombinedLossTypes is still the first list object.
            LossType combined = factory.getNewLossType(both);
            Assert.Same(combined, factory.getNewLossType(new List<LossType> { water, ammonia }));
            Assert.Equal("+H5+N+O", combined.LossChemicalFormula.CLPPIDString);
            Assert.Equal(water.DeltaMass + ammonia.DeltaMass, combined.DeltaMass, 8);
            Assert.Same(both, combined.CombinedLossTypes);
            // The plain formula H5NO with an empty list also resolves to the combined instance.
            Assert.Same(combined, factory.getNewLossType(new ChemicalFormula("H5NO"), new List<LossType>()));
        }

        // loss rules
        [Fact]
        public void lossesFollowTheResiduesOfTheIon()
        {
            LossType water = factory.getCommonLossType(CommonLossTypes.H2O_1);
            LossType ammonia = factory.getCommonLossType(CommonLossTypes.NH3_1);
            Assert.True(factory.allowLoss(factory.getNoLossLossType(), peptide, new Ion(IonType.b, 1)));
            // b1 is P, which holds none of Q, N, R or H, so ammonia is refused; b2 is PQ and is
            // allowed. Water needs S or T: b2 has neither, y4 TEPK has T, y3 EPK has none.
            Assert.False(factory.allowLoss(ammonia, peptide, new Ion(IonType.b, 1)));
            Assert.True(factory.allowLoss(ammonia, peptide, new Ion(IonType.b, 2)));
            Assert.False(factory.allowLoss(water, peptide, new Ion(IonType.b, 2)));
            Assert.True(factory.allowLoss(water, peptide, new Ion(IonType.y, 4)));
            Assert.False(factory.allowLoss(water, peptide, new Ion(IonType.y, 3)));
            LossType phospho = factory.getNewLossType("+H3+P1+O4");
            // The phospho loss applies to b3 and b4, both of which hold the S carrying the
            // modification.
            Assert.True(factory.allowLoss(phospho, peptide, new Ion(IonType.b, 3), 2, phosphoAt("S")));
            Assert.True(factory.allowLoss(phospho, peptide, new Ion(IonType.b, 4), 2, phosphoAt("S")));
        }

        /// <summary>
        /// a, b and c ions take residues from the start, x, y and z from the end. PNGK a2 is PN and
        /// is allowed, while GSGK x2 is GK and is refused. D and E count for neither loss, so GDEK
        /// y4 is refused.
        /// </summary>
        [Theory]
        [InlineData(CommonLossTypes.NH3_1, "PNGK", IonType.a, 2, true)]
        [InlineData(CommonLossTypes.NH3_1, "PGRK", IonType.y, 2, true)]
        [InlineData(CommonLossTypes.NH3_1, "GGHK", IonType.z, 2, true)]
        [InlineData(CommonLossTypes.NH3_1, "PGGQ", IonType.y, 1, true)]
        [InlineData(CommonLossTypes.NH3_1, "PGGQ", IonType.b, 3, false)]
        [InlineData(CommonLossTypes.NH3_1, "PEPK", IonType.y, 4, false)]
        [InlineData(CommonLossTypes.H2O_1, "TGGK", IonType.c, 1, true)]
        [InlineData(CommonLossTypes.H2O_1, "GGTK", IonType.a, 2, false)]
        [InlineData(CommonLossTypes.H2O_1, "GGSK", IonType.z, 2, true)]
        [InlineData(CommonLossTypes.H2O_1, "GSGK", IonType.x, 2, false)]
        [InlineData(CommonLossTypes.H2O_1, "GDEK", IonType.y, 4, false)]
        public void ammoniaNeedsQNRorHAndWaterSorTWithinTheIon(CommonLossTypes loss, string sequence, IonType type, int position, bool allow)
        {
            Assert.Equal(allow, factory.allowLoss(factory.getCommonLossType(loss), sequence, new Ion(type, position)));
        }

        /// <summary>
        /// The modified S is residue 3, so b3 (PQS), y5 (STEPK) and y6 (QSTEPK) hold it, while b2
        /// (PQ) and y4 (TEPK) do not. With the loss mapped to T, b3 is refused.
        /// </summary>
        [Theory]
        [InlineData(IonType.b, 3, "S", true)]
        [InlineData(IonType.b, 2, "S", false)]
        [InlineData(IonType.y, 5, "S", true)]
        [InlineData(IonType.y, 4, "S", false)]
        [InlineData(IonType.y, 6, "S", true)]
        [InlineData(IonType.b, 3, "T", false)]
        public void modificationLossForEveryIonHoldingTheModifiedResidue(IonType type, int position, string modifiedResidue, bool allow)
        {
            Assert.Equal(allow, factory.allowLoss(factory.getNewLossType("+H3+P1+O4"), peptide, new Ion(type, position), 2, phosphoAt(modifiedResidue)));
        }

        [Fact]
        public void onlyTheCommonObjectsTakeTheResidueRules()
        {
            // A water loss made from text is not the common water object, so no residue rule
            // applies: b3 holds S but is refused here.
            LossType otherWater = factory.getNewLossType("+H2+O1");
            Assert.False(factory.allowLoss(otherWater, peptide, new Ion(IonType.b, 3), 2, phosphoAt("T")));
            // The common phospho loss is asserted to throw IndexOutOfRangeException when called
            // without modification arguments.
            Assert.Throws<IndexOutOfRangeException>(() => factory.allowLoss(factory.getCommonLossType(CommonLossTypes.H3PO4_1), peptide, new Ion(IonType.b, 3)));
        }

        [Fact]
        public void combiningChargedFormulaThrows()
        {
            // A charged formula is refused with ArgumentOutOfRangeException, the same type
            // CLPPIDString throws for a charged formula.
            Assert.Throws<ArgumentOutOfRangeException>(() => factory.getNewLossType(new ChemicalFormula("H2O+"), new List<LossType>()));
        }
    }
}
