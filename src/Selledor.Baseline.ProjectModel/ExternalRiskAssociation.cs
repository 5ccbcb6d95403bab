using System;

namespace Selledor.Baseline.ProjectModel
{
    /// <summary>
    /// Links an external risk to an entity with its own best, probable and worst estimate.
    /// </summary>
    public class ExternalRiskAssociation
    {
        #region Backing Variables
        ExternalRisk externalRisk;
        Risk risk;
        bool muted;
        ExternalRiskType riskType;
        Guid id;
        string commentary;
        Documentation riskDocumentation;
        bool  isConverted;
        #endregion

        #region Attributes
        /// <summary>
        /// Gets or sets the commentary.
        /// </summary>
        /// <value>The commentary.</value>
        public string Commentary
        {
            get { return commentary; }
            set { commentary = value; }
        }

        /// <summary>
        /// Gets or sets the risk documentation.
        /// </summary>
        /// <value>The risk documentation.</value>
        public Documentation RiskDocumentation
        {
            get { return riskDocumentation; }
            set { riskDocumentation = value; }
        }

        
        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>The id.</value>
        public Guid Id
        {
            get { return id; }
            set { id = value; }
        }


        /// <summary>
        /// Gets or sets the type of the risk.
        /// </summary>
        /// <value>The type of the risk.</value>
        public ExternalRiskType RiskType
        {
            get { return riskType; }
            set { riskType = value; }
        }
        #endregion
        #region Properties

        /// <summary>
        /// Gets or sets the external risk.
        /// </summary>
        /// <value>The external risk.</value>
        public ExternalRisk ExternalRisk
        {
            get { return externalRisk; }
            set { externalRisk = value; }
        }
        
        /// <summary>
        /// Gets or sets the risk.
        /// </summary>
        /// <value>The risk.</value>
        public Risk Risk
        {
            get
            {
                Risk myRisk=risk;
                // If either this link or the external risk itself is muted, a neutral (1, 1, 1)
                // estimate is reported. getRisk returns the stored estimate without this rule. If
                // ExternalRisk is null this throws, because the muted flag of the risk is read
                // through it.
                if (Muted || ExternalRisk.Muted)
                    myRisk = new Risk(1, 1, 1);
                return myRisk;
            }
            set { risk = value; }
        }
          /// <summary>
          /// Gets or sets a value indicating whether this <see cref="ExternalRiskAssociation"/> is muted.
          /// </summary>
          /// <value><c>true</c> if muted; otherwise, <c>false</c>.</value>
        public bool Muted
        {
            get { return muted; }
            set { muted = value; }
        }
        #endregion

        public Risk getRisk()
        {
            return risk;
        }

        public bool IsConverted
        {
            get { return isConverted; }
            set { isConverted = value; }
        }

        public ExternalRiskAssociation()
        {
        }
        
        public ExternalRiskAssociation(ExternalRisk extrRisk, Risk risk)
        {
            ExternalRisk = extrRisk;
            // Goes through the setter, which stores the value without any muting rule applied.
            Risk = risk;
        }
        public ExternalRiskAssociation(ExternalRisk extrRisk, Risk risk, bool mute)
            : this(extrRisk, risk)
        {
            Muted = mute;
        }


    }
}
