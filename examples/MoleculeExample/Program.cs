/*
 * For each formula given on the command line, prints its parsed forms and its monoisotopic mass.
 * It then asks the shared loss factory which common losses it allows for three fragment ions of a
 * fixed peptide.
 */
using System;
using System.Linq;
using FragLib.TransferObjects;
using ProteomicsTools.Molecule;

namespace MoleculeExample
{
    class Ion : IFragmentIon
    {
        public int Position { get; set; }
        public IonType Type { get; set; }
    }

    static class Program
    {
        const string Peptide = "SAMPLER";

        static void Main(string[] args)
        {
            foreach (string formula in args)
            {
                // An invalid formula is reported and skipped before a ChemicalFormula is built
                // from it.
                if (!ChemicalFormula.isValid(formula))
                {
                    Console.WriteLine("{0}: not a valid formula", formula);
                    continue;
                }
                ChemicalFormula cf = new ChemicalFormula(formula);
                double? mass = cf.getMonoisotopicMass();
                // CLPPIDString is printed only for formulas with no net charge, and a null mass
                // prints as "unknown".
                Console.WriteLine("{0}: String {1}, CLPPIDString {2}, monoisotopic mass {3}", formula, cf.String,
                    cf.NetChargeCount == 0 ? cf.CLPPIDString : "(none, charged)", mass == null ? "unknown" : mass.Value.ToString("F6"));
            }
            CommonFragmentLossTypesFactory factory = CommonFragmentLossTypesFactory.getInstance();
            foreach (Ion ion in new[] { new Ion { Type = IonType.b, Position = 2 }, new Ion { Type = IonType.y, Position = 2 }, new Ion { Type = IonType.y, Position = 7 } })
            {
                // Lists the CommonLossType of each loss from getCommonLossTypes for which
                // allowLoss holds for this ion and peptide; if none qualify, the list after
                // "allows:" is empty.
                Console.WriteLine("{0}{1} of {2} allows: {3}", ion.Type, ion.Position, Peptide,
                    string.Join(", ", factory.getCommonLossTypes().Where(l => factory.allowLoss(l, Peptide, ion)).Select(l => l.CommonLossType)));
            }
        }
    }
}
