namespace FragLib.TransferObjects
{
    /// <summary>
    /// the fragment ion types: a, b and c hold the left (N-terminal) residues, x, y and z the right ones
    /// </summary>
    public enum IonType
    {
        a,
        b,
        c,
        x,
        y,
        z
    }

    /// <summary>
    /// A fragment ion as the loss rules see it; callers implement it.
    /// </summary>
    public interface IFragmentIon
    {
        /// <summary>
        /// how many residues the ion covers
        /// </summary>
        int Position { get; }
        IonType Type { get; }
    }

    /// <summary>
    /// tells from which end of the peptide an ion type counts its residues
    /// </summary>
    public class IonTypeSide
    {
        private static readonly IonTypeSide instance = new IonTypeSide();
        private IonTypeSide()
        {
        }
        public static IonTypeSide getInstance()
        {
            return instance;
        }
        /// <summary>
        /// true for a, b and c, which count from the left (N-terminal) side
        /// </summary>
        public bool fromLeftSide(IonType type)
        {
            return type == IonType.a || type == IonType.b || type == IonType.c;
        }
    }
}
