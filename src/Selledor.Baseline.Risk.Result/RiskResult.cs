using System;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Diagnostics;
using Selledor.Utils;
using Selledor.Utils.Statistics;

namespace Selledor.Baseline.Risk.Result {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.81.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://resources.selledor.com/xml/BaselineRiskResult.xsd")]
    public class RiskResult {
        public Selledor.Utils.Pair<double, double> DurationBestAndWorstCases
        {
            get
            {
                double positiveResult = 0.0;
                double negativeResult = 0.0;

                if (!this.planned_durationSpecified)
                {
                    foreach (Entity entity in this.entity_pareto)
                    {
                        if (!Double.IsNaN(entity.positive_percentage))
                        {
                            positiveResult += entity.positive_percentage;
                        }
                        if (!Double.IsNaN(entity.negative_percentage))
                        {
                            negativeResult += entity.negative_percentage;
                        }
                    }

                    if (positiveResult == negativeResult)
                    {
                        return new Pair<double, double>(0.5, 0.5);
                    }
                    else
                    {
                        double sum = positiveResult + negativeResult;

                        return new Pair<double, double>(positiveResult / sum, negativeResult / sum);
                    }
                }
                else
                {
                    if (this.variance == 0)
                    {
                        if (this.mean > this.planned_duration)
                        {
                            return new Pair<double, double>(0.0, 1.0);
                        }
                        else if (this.mean < this.planned_duration)
                        {
                            return new Pair<double, double>(1.0, 0.0);
                        }
                        else
                        {
                            return new Pair<double, double>(0.5, 0.5);
                        }
                    }
                    else
                    {
                        NormalDist norm = new NormalDist(this.mean, this.variance);

                        positiveResult = norm.CDF(this.planned_duration);

                        negativeResult = 1.0 - positiveResult;

                        return new Pair<double, double>(positiveResult, negativeResult);
                    }
                }
            }
        }

        public Selledor.Utils.Pair<double, double> CostBestAndWorstCases
        {
            get
            {
                double positiveResult = 0.0;
                double negativeResult = 0.0;

                if (!this.planned_costSpecified)
                {
                    foreach (Entity entity in this.entity_pareto)
                    {
                        if (!Double.IsNaN(entity.positive_percentage))
                        {
                            positiveResult += entity.positive_percentage;
                        }
                        if (!Double.IsNaN(entity.negative_percentage))
                        {
                            negativeResult += entity.negative_percentage;
                        }
                    }

                    if (positiveResult == negativeResult)
                    {
                        return new Pair<double, double>(0.5, 0.5);
                    }
                    else
                    {
                        double sum = positiveResult + negativeResult;

                        return new Pair<double, double>(positiveResult / sum, negativeResult / sum);
                    }
                }
                else
                {
                    if (this.variance == 0)
                    {
                        if (this.mean > (double)this.planned_cost)
                        {
                            return new Pair<double, double>(0.0, 1.0);
                        }
                        else if (this.mean < (double)this.planned_cost)
                        {
                            return new Pair<double, double>(1.0, 0.0);
                        }
                        else
                        {
                            return new Pair<double, double>(0.5, 0.5);
                        }
                    }
                    else
                    {
                        NormalDist norm = new NormalDist(this.mean, this.variance);

                        positiveResult = norm.CDF((double) this.planned_cost);

                        negativeResult = 1.0 - positiveResult;

                        return new Pair<double, double>(positiveResult, negativeResult);
                    }
                }
            }
        }
        
        private PartialResult[] partial_resultsField;
        
        private RiskResultPercentile[] percentilesField;
        
        private Interval[] histogramField;
        
        private Path[] path_paretoField;
        
        private Path[] critical_path_paretoField;
        
        private Entity[] entity_paretoField;
        
        private Entity[] critical_task_paretoField;
        
        private CashflowValue[] cashflow_functionField;

        private Entity[] variance_paretoField;
        
        private double meanField;
        
        private double varianceField;
        
        private System.DateTime timestampField;
        
        private bool timestampFieldSpecified;
        
        private System.DateTime base_dateField;
        
        private bool base_dateFieldSpecified;
        
        private long planned_durationField;
        
        private bool planned_durationFieldSpecified;
        
        private CalculationMethod calculation_methodField;
        
        private decimal planned_costField;
        
        private bool planned_costFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("result", IsNullable=false)]
        public PartialResult[] partial_results {
            get {
                return this.partial_resultsField;
            }
            set {
                this.partial_resultsField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("percentile", IsNullable=false)]
        public RiskResultPercentile[] percentiles
        {
            get {
                return this.percentilesField;
            }
            set {
                this.percentilesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("interval", IsNullable=false)]
        public Interval[] histogram
        {
            get {
                return this.histogramField;
            }
            set {
                this.histogramField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("path", IsNullable=false)]
        public Path[] path_pareto
        {
            get {
                return this.path_paretoField;
            }
            set {
                this.path_paretoField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("path", IsNullable=false)]
        public Path[] critical_path_pareto
        {
            get {
                return this.critical_path_paretoField;
            }
            set {
                this.critical_path_paretoField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("entity", IsNullable=false)]
        public Entity[] entity_pareto
        {
            get {
                return this.entity_paretoField;
            }
            set {
                this.entity_paretoField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("entity", IsNullable=false)]
        public Entity[] critical_task_pareto
        {
            get {
                return this.critical_task_paretoField;
            }
            set {
                this.critical_task_paretoField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("value", IsNullable=false)]
        public CashflowValue[] cashflow_function {
            get {
                return this.cashflow_functionField;
            }
            set {
                this.cashflow_functionField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("entity", IsNullable=false)]
        public Entity[] variance_pareto {
            get {
                return this.variance_paretoField;
            }
            set {
                this.variance_paretoField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double mean {
            get {
                return this.meanField;
            }
            set {
                this.meanField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double variance {
            get {
                return this.varianceField;
            }
            set {
                this.varianceField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime timestamp {
            get {
                return this.timestampField;
            }
            set {
                this.timestampField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool timestampSpecified {
            get {
                return this.timestampFieldSpecified;
            }
            set {
                this.timestampFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="date")]
        public System.DateTime base_date {
            get {
                return this.base_dateField;
            }
            set {
                this.base_dateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool base_dateSpecified {
            get {
                return this.base_dateFieldSpecified;
            }
            set {
                this.base_dateFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long planned_duration {
            get {
                return this.planned_durationField;
            }
            set {
                this.planned_durationField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool planned_durationSpecified {
            get {
                return this.planned_durationFieldSpecified;
            }
            set {
                this.planned_durationFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public CalculationMethod calculation_method {
            get {
                return this.calculation_methodField;
            }
            set {
                this.calculation_methodField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal planned_cost {
            get {
                return this.planned_costField;
            }
            set {
                this.planned_costField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool planned_costSpecified {
            get {
                return this.planned_costFieldSpecified;
            }
            set {
                this.planned_costFieldSpecified = value;
            }
        }
    }
}
