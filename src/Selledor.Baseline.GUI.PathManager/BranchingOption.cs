using System.Drawing;

namespace Selledor.Baseline.GUI.PathManager
{
    /// <summary>
    /// Provides the base functionality of all branching options.
    /// Implemented as an abstract factory object - responsible for instantiating the matching branching
    /// </summary>
    public abstract class BranchingOption
    {
        /// <summary>
        /// The image to use for the branching panel button
        /// </summary>
        protected Image imgSymbol;

        /// <summary>
        /// The textual alternative to the image symbol, used in tooltip
        /// </summary>
        protected string strSymbol;

        /// <summary>
        /// Descriptive name of this branching, used in tooltip
        /// </summary>
        protected string strName;

        /// <summary>
        /// The branching created by this BranchingOption.
        /// This is not saved at this moment. Only the reference is used at this moment when
        /// determining which branching pool all other branchings should obey
        /// </summary>
        protected Branching branching;

        /// <summary>
        /// Creates a new instance of the BranchingOption class
        /// </summary>
        /// <param name="strName">Descriptive name of this branching, used in tooltip</param>
        /// <param name="strSymbol">The textual alternative to the image symbol, used in tooltip</param>
        /// <param name="imgSymbol">The image to use for the panel button</param>
        public BranchingOption(string strName, string strSymbol, Image imgSymbol)
        {
            // The stored values have no null checks; DefaultBranchingOption passes an empty symbol
            // and a null image.
            this.strSymbol = strSymbol;
            this.strName = strName;
            this.imgSymbol = imgSymbol;
        }

        /// <summary>
        /// abstract factory method.
        /// Creates an empty Branching of the branching option type
        /// </summary>
        /// <param name="node">The node to create the branching for</param>
        /// <returns>A Branching instance of the type created by this branching option</returns>
        public abstract Branching CreateEmptyBranching(PathViewNode node);

        /// <summary>
        /// Descriptive name of this branching, used in tooltip
        /// </summary>
        public string Name
        {
            // Name and Symbol can be set after construction, but ImageSymbol is fixed when the
            // object is built.
            get
            {
                return strName;
            }
            set
            {
                strName = value;
            }
        }

        /// <summary>
        /// The textual alternative to the image symbol, used in tooltip
        /// </summary>
        public string Symbol
        {
            get
            {
                return strSymbol;
            }
            set
            {
                strSymbol = value;
            }
        }

        /// <summary>
        /// The image to use for the panel button
        /// </summary>
        public Image ImageSymbol
        {
            get
            {
                return imgSymbol;
            }
        }
    }
}
