/*
 * Propagates the mean and variance of completion times forward through the model's DAG, node by
 * node in topological order, and gives each incoming edge a local criticality index. A node with
 * one usable incoming edge adds that edge's inherent values to its source's accumulated ones. A
 * node with two edges merges them: it finds a common ancestor, measures variance along paths from
 * that ancestor, and splits criticality with a piecewise-linear curve. Relationship edges are
 * first adjusted for fixed start dates or forced slack, using the slackDistribution field set at
 * the start of Apply. Nodes hold scratch state in flagA, flagB, auxMean and auxVar, which the
 * helpers reset before use, and Reset clears the accumulated results.
 */
using System;
using System.Collections.Generic;
using Selledor.Utils.Statistics;
using Selledor.Baseline.ProjectModel;
using Selledor.Utils;
using Selledor.Utils.Time;



namespace Selledor.Baseline.Risk
{
    /// <summary>
    /// 
    /// Premises 
    /// Premise I - Merging Branches Are Independent and Follow a Gaussian Distribution.
    /// Premise II - During the slack compensation, the resulting time can follow either a Gaussian distribution or a uniform distribution
    /// Premise III - Critical Path has the greatest mean completion time.
    /// </summary>
    public class LichtenbergPropageteRiskFilter : ModelFilter
    {
        /// <summary>
        /// Set at the start of every Apply and read only by ApplyEdgeSlackCompensation, so
        /// compensation depends on Apply having run first.
        /// </summary>
        Distribution slackDistribution;

        public override void Apply(Model projectModel)
        {


			// When the model property is present, it replaces the built-in default for the whole
			// run.
			slackDistribution = null;
			
			if (projectModel.modelProperty.ContainsKey("globalRiskDistribution")) {
				slackDistribution = (Distribution)projectModel.modelProperty["globalRiskDistribution"]; // default
			} else {
				// The default uses coefficients of 1 and a stdev coefficient of 2.5631; the Custom
				// setter is marked obsolete, which is why the obsolete warnings are suppressed
				// around it.
				slackDistribution = new Distribution();
				
				#pragma warning disable 612, 618
				slackDistribution.Custom = true;
				#pragma warning restore 612, 618
				slackDistribution.BestCoefficient = 1;
				slackDistribution.ProbableCoefficient = 1;
				slackDistribution.WorstCoefficient = 1;
				
				slackDistribution.StdevCoefficient = 2.5631d;//(best-case percentile = 10th percentile, worst-case percentile = 90th percentile) default
			}
            // The loop starts at index 1, so the first node in topological order keeps the
            // accumulated values it already holds and acts as the source for everything after it.
            Node[] toplogicalOrder = projectModel.graphModel.topologicalOrder;

            // For each node
            for (int i = 1, j = toplogicalOrder.Length; i < j; i++)
            {
                // In topological order every predecessor comes before the node, so the source
                // values read below are already updated in this pass.
                if (toplogicalOrder[i].enabled)
                {

                    // Only one or two incoming edges are supported; zero, three or more fall to
                    // the default branch and throw.
                    switch (toplogicalOrder[i].predecessors.Length)
                    {


                        case 1:
                            PropagateSinglePredecessorNode(toplogicalOrder[i]);
                            break;

                        case 2: 
                            {
                                // With only one enabled edge, the merge reduces to the
                                // single-predecessor case on that edge; the final else takes edge
                                // 1 whenever edge 0 is disabled.
                                if (toplogicalOrder[i].predecessors[0].enabled && toplogicalOrder[i].predecessors[1].enabled) // both edges are enabled
                                {
                                    PropagateTwoPredecessorNode(toplogicalOrder[i], toplogicalOrder, i);
                                }
                                else if (toplogicalOrder[i].predecessors[0].enabled)
                                {
                                    PropagateSinglePredecessorNode(toplogicalOrder[i],0);
                                }
                                else
                                {
                                    PropagateSinglePredecessorNode(toplogicalOrder[i], 1);
                                }
                                break;
                            }

                        default:

                            throw new Exception("Thre cant be a nodo with a number of predecessors diferent to 1 or 2. The current node has " +
                                toplogicalOrder[i].predecessors.Length + " predecessors." ) ;
                    }
                   
                }
                else
                {
                    SetDisabledNodeValues(toplogicalOrder[i]);
                }

            }
        }

        /// <summary>
        /// Zeroes the node itself. Its enabled incoming edges still get accumulated values from
        /// their sources, disabled ones are zeroed, and every incoming edge gets criticality 0. No
        /// slack compensation runs here, so enabled edges use whatever inherent values they already
        /// hold.
        /// </summary>
        private void SetDisabledNodeValues(Node node)
        {
            node.accMean = 0;
            node.accVar = 0;
            node.accStd = 0;

            foreach (Edge e in node.predecessors)
            {
                if (e.enabled)
                {
                    e.accMean = e.source.accMean + e.inherentMean;
                    e.accVar = e.source.accVar + e.inherentVar;
                    e.accStd = Math.Sqrt(e.accVar);
                }
                else
                {
                    e.accMean = 0;
                    e.accVar = 0;
                    e.accStd = 0;
                }
                e.localCriticalityIndex = 0;
            }
            
        }

        private void PropagateSinglePredecessorNode(Node node)
        {
            PropagateSinglePredecessorNode(node,0);

        }

        /// <summary>
        /// Only relationship edges are touched; other edges keep their inherent values. When the
        /// destination has a fixed start or the edge forces slack, inherentMean and inherentVar are
        /// rewritten so that the source values plus the inherent ones, as summed by the callers,
        /// describe a start bounded below by the target. Otherwise the original values are
        /// restored, so a rewrite from an earlier run does not carry over.
        /// </summary>
        private void ApplyEdgeSlackCompensation(Edge e)
        {
            if (e.IsRelationship)
            {
                if (e.dest.fixedStart || e.forceSlack)
                {
                    // find the largest constraing, either a relationship or a date
                    double targetStartDate;
                    // NOTE: WE ASSUME THAT fixedStart IMPLIES startDate IS SET.
                    targetStartDate = Math.Max(e.dest.startDate, e.source.accMean + e.weigth);



                    // A source variance that is not positive means its completion time is a single
                    // value, which the deterministic branch below handles.
                    if (e.source.accVar > 0)
                    {


                        // The source completion time is modelled as normal, using its accumulated
                        // mean and variance.
                        NormalDist normalDist = new NormalDist(e.source.accMean, e.source.accVar);
                        double dayForTaskToStart = targetStartDate;
                        double weigthPreapplied = dayForTaskToStart;
                        // weigthRemain is the source completion time above which the relationship
                        // weight alone pushes the start past the target.
                        double weigthRemain = weigthPreapplied - e.weigth;



                        double RestricityLowerThreshold = 0.1; //  10th percentile is fixed by Lichtenberg.
                        double RestricityHigherThreshold = 0.9; // 90th percentile is fixed by Lichtenberg.

                        // uHigher is the 90th-percentile point of the source completion time.
                        double uHigher = normalDist.InvCDF(RestricityHigherThreshold);

                        // A binding point at or above the 90th percentile means the target
                        // dominates: inherentMean brings the edge's accumulated mean to the
                        // target, and inherentVar cancels the source variance. Example: source
                        // mean 10, variance 4 and target 20 give inherentMean 10 and inherentVar
                        // -4, so the edge accumulates mean 20 and variance 0.
                        if (weigthRemain >= uHigher)
                        {
                            // Ignore slackMean and slackVar from the constructor
                            e.inherentMean = weigthPreapplied - e.source.accMean;
                            e.inherentStd = -e.source.accStd;
                            e.inherentVar = -e.source.accVar;
                        }
                        else if (weigthRemain < normalDist.InvCDF(RestricityLowerThreshold)) // Check this before using CDF to avoid unecessesary calc
                        {
                            // Ignore slackMean and slackVar from the constructor
                            e.inherentMean = e.weigth;
                            // Below the 10th percentile the target rarely binds, so the edge keeps
                            // its plain weight and adds no variance.
                            e.inherentStd = 0;
                            e.inherentVar = 0;
                        }
                        else // (weigthRemain >= lowerThreshold)
                        {
                            double p = normalDist.CDF(weigthRemain);

                            double u = weigthRemain;
                            // Between the two percentiles, slackDistribution supplies the mean and
                            // standard deviation of the compensated time from weigthRemain and
                            // uHigher.
                            Pair<double, double> egInherentVariables =
                                new Pair<double, double>(slackDistribution.GetMean(weigthRemain, u, uHigher),
                                                         slackDistribution.GetStdev(weigthRemain, u, uHigher));

                            // Chosen so that source plus inherent equals the distribution mean
                            // plus weigth, and its standard deviation squared, once the callers
                            // add the source values back.
                            e.inherentMean = egInherentVariables.A + e.weigth - e.source.accMean;
                            e.inherentVar = (egInherentVariables.B) * (egInherentVariables.B) - e.source.accVar;
                        }
                       
                    }
                    else
                    {
                        // No variance in preceding node.
                        if(e.source.accMean +e.weigth >= targetStartDate)
                        {
                            // Deterministic source already reaching the target: the edge is its
                            // plain weight; for example, source 16, weigth 2 and target 18 give
                            // inherentMean 2.
                            e.inherentMean = e.weigth;
                            e.inherentStd = 0;
                            e.inherentVar= 0;
                        }
                        else
                        {
                            // Otherwise the edge stretches to meet the target; for example, source
                            // 10, weigth 2 and startDate 15 give inherentMean 5 and an accumulated
                            // mean of 15.
                            e.inherentMean = targetStartDate - e.source.accMean;
                            e.inherentStd = 0;
                            e.inherentVar = 0;
                        }
                    }
                    
                }
                else // 1. KEEP ORIGINAL VARIABLES, 2. IGNORE PREDECESSORS 3. MAKE NODE BE THE NEW STATISTICAL SOURCE 
                {
                    // Restoring the originals on every run undoes any compensation written into
                    // this edge by an earlier pass.
                    e.inherentMean = e.originalMean;
                    e.inherentStd = e.originalStd;
                    e.inherentVar = e.originalVar;
                }

            }
        }

        /// <summary>
        /// Compensates the chosen incoming edge, adds its inherent values to its source's
        /// accumulated ones, gives it full criticality and copies the result onto the node.
        /// Example: source mean 10 and variance 4 with inherent mean 3 and variance 1 give mean 13,
        /// variance 5 and std about 2.236.
        /// </summary>
        private void PropagateSinglePredecessorNode(Node node, int predIndex)
        {
            Edge incomingEdge = node.predecessors[predIndex];

            ApplyEdgeSlackCompensation(incomingEdge);


            incomingEdge.accMean = incomingEdge.source.accMean + incomingEdge.inherentMean;
            incomingEdge.accVar = incomingEdge.source.accVar + incomingEdge.inherentVar;
            incomingEdge.accStd = Math.Sqrt(incomingEdge.accVar);
            incomingEdge.localCriticalityIndex = 1;

            node.accMean = incomingEdge.accMean;
            node.accStd = incomingEdge.accStd;
            node.accVar = incomingEdge.accVar;

        }

        /// <summary>
        /// Merges two incoming edges. Each arrival is the source's accumulated values plus the
        /// edge's inherent ones. The local variances come from paths starting at the nearest common
        /// ancestor, so the comparison measures only the variance gathered after the paths split.
        /// </summary>
        private void PropagateTwoPredecessorNode(Node node, Node[] topolOrder, int index)
        {

            // Step 1:

            Node pred1 = node.predecessors[0].source;
            Node pred2 = node.predecessors[1].source;

            Edge edge1 = node.predecessors[0];
            Edge edge2 = node.predecessors[1];


            // Both edges are compensated before their arrivals are read, because compensation
            // rewrites inherentMean and inherentVar.
            ApplyEdgeSlackCompensation(edge1);
            ApplyEdgeSlackCompensation(edge2);


            double mean1 = pred1.accMean + edge1.inherentMean;
            double mean2 = pred2.accMean + edge2.inherentMean;

            edge1.accMean = mean1;
            edge1.accVar = pred1.accVar + edge1.inherentVar;
            edge1.accStd = Math.Sqrt(edge1.accVar);
            edge2.accMean = mean2;
            edge2.accVar = pred2.accVar + edge2.inherentVar;
            edge2.accStd = Math.Sqrt(edge2.accVar);

            // 2. Calculate the local Variance
            long intersection = FindPathIntersection_TopologyBased(node, topolOrder);
            // Each local variance blends the min-mean path (weight 0.7) and the max-mean path
            // (weight 0.3) from the intersection to that predecessor, then adds the edge's own
            // inherent variance.
            const double probWeightOfType0 = 0.7d;
            const double probWeightOfType1 = 0.3d;
            double localVariance1 = (probWeightOfType0 * CalculateLocalVariance(intersection, pred1.order, topolOrder, LichtenbergPropageteRiskFilter.LocalVarianceType.MinMeanPath) +
                                   probWeightOfType1 * CalculateLocalVariance(intersection, pred1.order, topolOrder, LichtenbergPropageteRiskFilter.LocalVarianceType.MaxMeanPath)) +
                                   edge1.inherentVar;

            double localVariance2 = (probWeightOfType0 * CalculateLocalVariance(intersection, pred2.order, topolOrder, LichtenbergPropageteRiskFilter.LocalVarianceType.MinMeanPath) +
                                   probWeightOfType1 * CalculateLocalVariance(intersection, pred2.order, topolOrder, LichtenbergPropageteRiskFilter.LocalVarianceType.MaxMeanPath)) +
                                   edge2.inherentVar;



            // By providence, slackVariance and initialVariance cant be negative.

            localVariance1 = Math.Max(localVariance1, 0);
            // Negative inherent variances left by slack compensation can push these sums below
            // zero; clamping keeps Math.Sqrt below defined.
            localVariance2 = Math.Max(localVariance2, 0);

            // The spread is the average of the two local standard deviations, not the root of the
            // averaged variance; for example, variances 4 and 16 give (2 + 4) / 2 = 3.
            double rootLocalVarAverage = (Math.Sqrt(localVariance1) + Math.Sqrt(localVariance2)) / 2;
            double accMeanDifference = Math.Abs(mean1 - mean2);

            // rf equals the last threshold in EnhasedCriticalityIndexFunction, at or above which
            // that function returns 0.
            const double rf = 4.18737752d;



            // The index function is skipped when the spread is zero, which avoids dividing by
            // zero, or when the mean gap is rf spreads or more; both cases fall back to
            // winner-takes-all.
            bool criticalityFunctionWillReturnEqualValues = rootLocalVarAverage == 0 ||
                accMeanDifference / rootLocalVarAverage >= rf;


            double valueToReturnFromIndexFunction = 0;
            if (!criticalityFunctionWillReturnEqualValues)
            {
                // Example: means 20 and 18 with local variances 4 and 4 give spread 2 and ratio
                // 1.0, which lands in the segment below 1.08333333 and yields -0.2 + 0.416666667 =
                // 0.216666667.
                valueToReturnFromIndexFunction = EnhasedCriticalityIndexFunction(accMeanDifference / rootLocalVarAverage);
            }


            if (criticalityFunctionWillReturnEqualValues)
            {

                // Winner-takes-all: the edge with the later mean gets criticality 1, and an exact
                // tie gives each edge 0.5.
                if (mean1 > mean2)
                {
                    edge1.localCriticalityIndex = 1;
                    edge2.localCriticalityIndex = 0;
                }
                else if (mean1 == mean2)
                {
                    edge1.localCriticalityIndex = .5;
                    edge2.localCriticalityIndex = .5;
                }
                else
                {
                    edge1.localCriticalityIndex = 0;
                    edge2.localCriticalityIndex = 1;
                }
            }
            else
            {
                // The later edge takes 1 - v and the earlier one v, so the two indices sum to 1;
                // in the example, edge1 gets 0.783333333 and edge2 0.216666667. Equal means give
                // ratio 0 and v = 0.5, so the else branch gives both edges 0.5.
                if (mean1 > mean2)
                {
                    edge1.localCriticalityIndex = 1 - valueToReturnFromIndexFunction;
                    edge2.localCriticalityIndex = valueToReturnFromIndexFunction;
                }
                else // if(mean == mean2) no need; in the else before it turned criticality function will return equal values to true.
                {
                    edge1.localCriticalityIndex = valueToReturnFromIndexFunction;
                    edge2.localCriticalityIndex = 1 - valueToReturnFromIndexFunction;
                }
            }


            // 5. Crititality Index
            if (criticalityFunctionWillReturnEqualValues)
            {
                // With a decisive winner the merge adds nothing to the node itself.
                node.inherentVar = 0;
                node.inherentStd = 0;
                node.inherentMean = 0;
            }
            else
            {
                // Otherwise the node's inherent variance is the spread squared and its inherent
                // mean is v times the spread; CalculateLocalVariance later adds these on paths
                // through this node. In the example, inherentVar is 4 and inherentMean about
                // 0.433.
                node.inherentStd = rootLocalVarAverage;
                node.inherentVar = rootLocalVarAverage * rootLocalVarAverage;
                node.inherentMean = valueToReturnFromIndexFunction * rootLocalVarAverage; // simple ascending line 
            }


            // 6. Answer
            if (mean1 > mean2)
            {
                // The node's mean is the later arrival plus the merge increment; in the example,
                // 20 + 0.433 gives about 20.433.
                node.accMean = node.inherentMean + mean1;
                if (criticalityFunctionWillReturnEqualValues)
                {
                    // Decisive case: the node inherits the winning edge's accumulated variance.
                    node.accVar = edge1.inherentVar + pred1.accVar;
                    node.accStd = Math.Sqrt(node.accVar);
                }
                else
                {
                    // Split case: variance restarts from the common ancestor's accumulated
                    // variance plus the spread squared, which is 4 more than the ancestor's in the
                    // example. Indexing topolOrder by intersection requires each node's order to
                    // equal its array position.
                    node.accVar = topolOrder[intersection].accVar + node.inherentVar;
                    node.accStd = Math.Sqrt(node.accVar);
                }
            }
            else
            {
                // Equal means also land here; the two means are the same, so using mean2 gives the
                // same result.
                node.accMean = node.inherentMean + mean2;
                if (criticalityFunctionWillReturnEqualValues)
                {
                    node.accVar = edge2.inherentVar + pred2.accVar;
                    node.accStd = Math.Sqrt(node.accVar);
                }
                else
                {
                    node.accVar = topolOrder[intersection].accVar + node.inherentVar;
                    node.accStd = Math.Sqrt(node.accVar);
                }
            }
        }

        /// <summary>
        /// Piecewise-linear curve on the relative deviation: 0.5 - 0.3x on [0, 1), 0.2(2 - x) on
        /// [1, 2), and 0 elsewhere, including negative x. Example: x = 0.5 gives 0.35 and x = 1.5
        /// gives 0.1; both pieces give 0.2 at x = 1.
        /// </summary>
        public static double CriticalityIndexFunction(double x/*relative deviation*/)
        {
            const double tau = 0.2d;
            const double alpha = 2d; // Limit of criticality function

            if (0 <= x && x < alpha / 2)
            {
                return 0.5d - (0.5d - tau) * x;
            }
            else if (alpha / 2 <= x && x < alpha)
            {
                return tau * (alpha - x);
            }
            return 0;
        }

        /// <summary>
        /// Piecewise-linear over consecutive half-open ranges, with the slope running -1/3, -1/4
        /// and so on down to -1/101, one step per range. Negative input gives 0.5. Input at or
        /// above 4.18737752 gives 0, and so does NaN, since every comparison with NaN is false.
        /// Adjacent segments meet at their boundaries, as at 0.5, where the first two both give
        /// about 0.3333. Just below the last threshold the value is about 0.0099, so it drops to 0
        /// there. Example: rf = 1.0 gives 0.216666667.
        /// </summary>
        public static double EnhasedCriticalityIndexFunction(double rf)
        {
            if (rf < 0)
            {
                return 0.5d;
            }
            else if (rf < 0.5d)
            {
                return -1 / 3d * rf + 0.5d;
            }
            else if (rf < 0.833333333d)
            {
                return -1 / 4d * rf + 0.458333333d;
            }
            else if (rf < 1.08333333d)
            {
                return -1 / 5d * rf + 0.416666667d;
            }
            else if (rf < 1.28333333d)
            {
                return -1 / 6d * rf + 0.380555556;
            }
            else if (rf < 1.45)
            {
                return -1 / 7d * rf + 0.35;
            }
            else if (rf < 1.59285714)
            {
                return -1 / 8d * rf + 0.32410714d;
            }
            else if (rf < 1.71785714d)
            {
                return -1 / 9d * rf + 0.30198413;
            }
            else if (rf < 1.82896825d)
            {
                return -1 / 10d * rf + 0.28289683;
            }
            else if (rf < 1.92896825d)
            {
                return -1 / 11d * rf + 0.26626984;
            }
            else if (rf < 2.01987734d)
            {
                return -1 / 12d * rf + 0.25165645d;
            }
            else if (rf < 2.10321068d)
            {
                return -1 / 13d * rf + 0.23870851d;
            }
            else if (rf < 2.18013376d)
            {
                return -1 / 14d * rf + 0.22715241;
            }
            else if (rf < 2.25156233d)
            {
                return -1 / 15d * rf + 0.21677082;
            }
            else if (rf < 2.31822899)
            {
                return -1 / 16d * rf + 0.20738931d;
            }
            else if (rf < 2.38072899d)
            {
                return -1 / 17d * rf + 0.19886641d;
            }
            else if (rf < 2.43955252d)
            {
                return -1 / 18d * rf + 0.19108625d;
            }
            else if (rf < 2.49510808d)
            {
                return -1 / 19d * rf + 0.18395306d;
            }
            else if (rf < 2.54773966d)
            {
                return -1 / 20d * rf + 0.17738698d;
            }
            else if (rf < 2.59773966d)
            {
                return -1 / 21d * rf + 0.17132094d;
            }
            else if (rf < 2.64535870d)
            {
                return -1 / 22d * rf + 0.16569812d;
            }
            else if (rf < 2.69081325d)
            {
                return -1 / 23d * rf + 0.16047014d;
            }
            else if (rf < 2.73429151d)
            {
                return -1 / 24d * rf + 0.15559548d;
            }
            else if (rf < 2.77595818d)
            {
                return -1 / 25d * rf + 0.15103833d;

            }
            else if (rf < 2.81595818d)
            {
                return -1 / 26d * rf + 0.14676762d;
            }
            else if (rf < 2.85441972d)
            {
                return -1 / 27d * rf + 0.14275629d;
            }
            else if (rf < 2.89145675d)
            {
                return -1 / 28d * rf + 0.13898060d;
            }
            else if (rf < 2.92717104d)
            {
                return -1 / 29d * rf + 0.13541969d;
            }
            else if (rf < 2.96165380d)
            {
                return -1 / 30d * rf + 0.13205513d;
            }
            else if (rf < 2.99498713d)
            {
                return -1 / 31d * rf + 0.12887055d;
            }
            else if (rf < 3.02724520d)
            {
                return -1 / 32d * rf + 0.12585141d;
            }
            else if (rf < 3.05849520d)
            {
                return -1 / 33d * rf + 0.12298470d;
            }
            else if (rf < 3.08879823d)
            {
                return -1 / 34d * rf + 0.12025877;
            }
            else if (rf < 3.11820999d)
            {
                return -1 / 35d * rf + 0.11766314;
            }
            else if (rf < 3.14678142d)
            {
                return -1 / 36d * rf + 0.11518837d;
            }
            else if (rf < 3.17455920)
            {
                return -1 / 37d * rf + 0.11282592d;
            }
            else if (rf < 3.20158622d)
            {
                return -1 / 38d * rf + 0.11056806d;
            }
            else if (rf < 3.22790201d)
            {
                return -1 / 39d * rf + 0.10840774d;
            }
            else if (rf < 3.25354304d)
            {
                return -1 / 40d * rf + 0.10633858d;
            }
            else if (rf < 3.27854304d)
            {
                return -1 / 41d * rf + 0.10435471d;
            }
            else if (rf < 3.30293328d)
            {
                return -1 / 42d * rf + 0.10245079d;
            }
            else if (rf < 3.32674281d)
            {
                return -1 / 43d * rf + 0.10062193d;
            }
            else if (rf < 3.34999862d)
            {
                return -1 / 44d * rf + 0.09886361d;
            }
            else if (rf < 3.37272589d)
            {
                return -1 / 45d * rf + 0.09717169d;
            }
            else if (rf < 3.39494812d)
            {
                return -1 / 46d * rf + 0.09554235d;
            }
            else if (rf < 3.41668725d)
            {
                return -1 / 47d * rf + 0.09397207d;
            }
            else if (rf < 3.43796384d)
            {
                return -1 / 48d * rf + 0.09245758d;
            }
            else if (rf < 3.45879718d)
            {
                return -1 / 49d * rf + 0.09099586d;
            }
            else if (rf < 3.47920534d)
            {
                return -1 / 50d * rf + 0.08958411d;
            }
            else if (rf < 3.49920534d)
            {
                return -1 / 51d * rf + 0.08821971d;
            }
            else if (rf < 3.51881318d)
            {
                return -1 / 52d * rf + 0.08690025d;
            }
            else if (rf < 3.53804395d)
            {
                return -1 / 53d * rf + 0.08562347d;
            }
            else if (rf < 3.55691188d)
            {
                return -1 / 54d * rf + 0.08438726d;
            }
            else if (rf < 3.57543039d)
            {
                return -1 / 55d * rf + 0.08318964d;
            }
            else if (rf < 3.59361221d)
            {
                return -1 / 56d * rf + 0.08202879d;
            }
            else if (rf < 3.61146935d)
            {
                return -1 / 57d * rf + 0.08090297d;
            }
            else if (rf < 3.62901321d)
            {
                return -1 / 58d * rf + 0.07981057d;
            }
            else if (rf < 3.64625459d)
            {
                return -1 / 59d * rf + 0.07875008d;
            }
            else if (rf < 3.66320375d)
            {
                return -1 / 60d * rf + 0.07772006d;
            }
            else if (rf < 3.67987041d)
            {
                return -1 / 61d * rf + 0.07671919d;
            }
            else if (rf < 3.69626386d)
            {
                return -1 / 62d * rf + 0.07574619d;
            }
            else if (rf < 3.71239289d)
            {
                return -1 / 63d * rf + 0.07479989d;
            }
            else if (rf < 3.72826590d)
            {
                return -1 / 64d * rf + 0.07387915d;
            }
            else if (rf < 3.74389090d)
            {
                return -1 / 65d * rf + 0.07298294d;
            }
            else if (rf < 3.75927552d)
            {
                return -1 / 66d * rf + 0.07211024d;
            }
            else if (rf < 3.77442703d)
            {
                return -1 / 67d * rf + 0.07126010d;
            }
            else if (rf < 3.78935241d)
            {
                return -1 / 68d * rf + 0.07043165d;
            }
            else if (rf < 3.80405829d)
            {
                return -1 / 69d * rf + 0.06962403d;
            }
            else if (rf < 3.81855104d)
            {
                return -1 / 70d * rf + 0.06883644;
            }
            else if (rf < 3.83283676d)
            {
                return -1 / 71d * rf + 0.06806812d;
            }
            else if (rf < 3.84692126d)
            {
                return -1 / 72d * rf + 0.06731835d;
            }
            else if (rf < 3.86081015d)
            {
                return -1 / 73d * rf + 0.06658644d;
            }
            else if (rf < 3.87450878d)
            {
                return -1 / 74d * rf + 0.06587174d;
            }
            else if (rf < 3.8880223d)
            {
                return -1 / 75d * rf + 0.06517363d;
            }
            else if (rf < 3.90135563d)
            {
                return -1 / 76d * rf + 0.06449152d;
            }
            else if (rf < 3.91451353d)
            {
                return -1 / 77d * rf + 0.06382485d;
            }
            else if (rf < 3.92750054d)
            {
                return -1 / 78d * rf + 0.06317308d;
            }
            else if (rf < 3.94032105d)
            {
                return -1 / 79d * rf + 0.06253571d;
            }
            else if (rf < 3.95297928d)
            {
                return -1 / 80d * rf + 0.06191224d;
            }
            else if (rf < 3.96547928d)
            {
                return -1 / 81d * rf + 0.06130221d;
            }
            else if (rf < 3.97782496d)
            {
                return -1 / 82d * rf + 0.06070518d;
            }
            else if (rf < 3.99002008d)
            {
                return -1 / 83d * rf + 0.06012072d;
            }
            else if (rf < 4.00206827d)
            {
                return -1 / 84d * rf + 0.05954843d;
            }
            else if (rf < 4.01397303d)
            {
                return -1 / 85d * rf + 0.05898792d;
            }
            else if (rf < 4.02573774d)
            {
                return -1 / 86d * rf + 0.05843881d;
            }
            else if (rf < 4.03736565d)
            {
                return -1 / 87d * rf + 0.05790075d;
            }
            else if (rf < 4.04885990d)
            {
                return -1 / 88d * rf + 0.05737341d;
            }
            else if (rf < 4.06022354d)
            {
                return -1 / 89d * rf + 0.05685644d;
            }
            else if (rf < 4.07145949)
            {
                return -1 / 90d * rf + 0.05634955;
            }
            else if (rf < 4.08257060d)
            {
                return -1 / 91d * rf + 0.05585242;
            }
            else if (rf < 4.09355961d)
            {
                return -1 / 92d * rf + 0.05536478;
            }
            else if (rf < 4.10442918d)
            {
                return -1 / 93d * rf + 0.05488634d;
            }
            else if (rf < 4.11518187d)
            {
                return -1 / 94d * rf + 0.05441683d;
            }
            else if (rf < 4.12582017d)
            {
                return -1 / 95d * rf + 0.05395600d;
            }
            else if (rf < 4.136346480)
            {
                return -1 / 96d * rf + 0.05350361d;
            }
            else if (rf < 4.14676315d)
            {
                return -1 / 97d * rf + 0.05305941d;
            }
            else if (rf < 4.15707243)
            {
                return -1 / 98d * rf + 0.05262319d;
            }
            else if (rf < 4.16727651d)
            {
                return -1 / 99d * rf + 0.05219471d;
            }
            else if (rf < 4.17737752d)
            {
                return -1 / 100d * rf + 0.05177378d;
            }
            else if (rf < 4.18737752d)
            {
                return -1 / 101d * rf + 0.05136017d;
            }


            return 0d;
        }

        /// <summary>
        /// Searches back from the two predecessors of meb for a node both can reach, and returns
        /// its order. Each round, each side adds only the single unvisited node with the highest
        /// accMean among the enabled predecessors of its whole set. The search returns as soon as
        /// that node already carries the other side's mark, and a side that finds nothing to add
        /// stops advancing.
        /// </summary>
        private long FindPathIntersection_MeanBased(Node meb, Node[] topolOrder)
        {
            // 1. Find Priority Path
            Node pred0 = meb.predecessors[0].source;
            Node pred1 = meb.predecessors[1].source;

            // flagA marks nodes reached from pred0 and flagB those reached from pred1; clearing
            // them costs a pass over the whole order on every call.
            for (int i = 0; i < topolOrder.Length; i++)
            {
                topolOrder[i].flagA = false;
                topolOrder[i].flagB = false;
            }




            ISet<Node> priorityPathNodesQ = new HashSet<Node>();
            priorityPathNodesQ.Add(pred0);
            pred0.flagA = true;

            ISet<Node> shorterPathNodesQ = new HashSet<Node>();
            shorterPathNodesQ.Add(pred1);
            pred1.flagB = true;




            bool hasPriorityPathAdvanced = false;
            bool hasShorterPathAdvanced = false;
            while (true)
            {
                /* PriorityPathCode*/
                if (!hasPriorityPathAdvanced)
                {
                    double pushMaxMean = double.NegativeInfinity;
                    Node nodeMaxMean = null;
                    foreach (Node node in priorityPathNodesQ)
                    {
                        for (int j = 0; j < node.predecessors.Length; j++)
                        {
                            if (node.predecessors[j].enabled)
                            {
                                Node pushNode = node.predecessors[j].source;
                                // Nodes already on this side are skipped, so each node joins a
                                // side's set at most once.
                                if (!pushNode.flagA) // Duplicate insertion. ignore.
                                {
                                    if (pushNode.accMean > pushMaxMean)
                                    {
                                        pushMaxMean = pushNode.accMean;
                                        nodeMaxMean = pushNode;
                                    }
                                }

                            }
                        }
                    }

                    if (nodeMaxMean != null)
                    {
                        if (nodeMaxMean.flagB)
                        {
                            return nodeMaxMean.order; // found
                        }
                        else
                        {
                            priorityPathNodesQ.Add(nodeMaxMean);
                            nodeMaxMean.flagA = true;
                        }
                    }
                    else
                    {
                        hasPriorityPathAdvanced = true;
                    }
                }
                /* ShorterPath Code*/
                if (!hasShorterPathAdvanced)
                {
                    double pushMaxMean = double.NegativeInfinity;
                    Node nodeMaxMean = null;
                    foreach (Node node in shorterPathNodesQ)
                    {
                        for (int j = 0; j < node.predecessors.Length; j++)
                        {
                            if (node.predecessors[j].enabled)
                            {
                                Node pushNode = node.predecessors[j].source;
                                if (!pushNode.flagB) // Duplicate insertion. ignore.
                                {
                                    if (pushNode.accMean > pushMaxMean)
                                    {
                                        pushMaxMean = pushNode.accMean;
                                        nodeMaxMean = pushNode;
                                    }
                                }
                            }
                        }
                    }

                    if (nodeMaxMean != null)
                    {
                        if (nodeMaxMean.flagA)
                        {
                            return nodeMaxMean.order; // found
                        }
                        else
                        {
                            shorterPathNodesQ.Add(nodeMaxMean);
                            nodeMaxMean.flagB = true;

                        }
                    }
                    else
                    {
                        hasShorterPathAdvanced = true;
                    }

                }


            }
        }

        /// <summary>
        /// Breadth-first search backwards over enabled incoming edges, one level for pred0's side
        /// and then one for pred1's, returning the order of the first node one side reaches that
        /// the other has already marked. Example: if pred1 is an ancestor of pred0, pred0's side
        /// eventually reaches pred1, sees flagB and returns pred1's order.
        /// </summary>
        private long FindPathIntersection_TopologyBased(Node meb, Node[] topolOrder)
        {
            // 1. Find Priority Path
            Node pred0 = meb.predecessors[0].source;
            Node pred1 = meb.predecessors[1].source;

            for (int i = 0; i < topolOrder.Length; i++)
                topolOrder[i].flagA = topolOrder[i].flagB = false;


            ISet<Node> priorityPathNodesQ = new HashSet<Node>();
            priorityPathNodesQ.Add(pred0);
            pred0.flagA = true;

            ISet<Node> shorterPathNodesQ = new HashSet<Node>();
            shorterPathNodesQ.Add(pred1);
            pred1.flagB = true;

            while (true)
            {
                // Only the newly reached level is kept for the next round, and marked nodes are
                // never re-added, so each node is expanded at most once per side.
                ISet<Node> nextStepSet = new HashSet<Node>();
                foreach (Node node in priorityPathNodesQ)
                {

                    for (int j = 0; j < node.predecessors.Length; j++)
                    {
                        if (node.predecessors[j].enabled)
                        {
                            Node predNode = node.predecessors[j].source;
                            if (!predNode.flagA) // ignore if it was already there.
                            {

                                // The meeting check runs before marking, and pred0's side expands
                                // first each round, so which shared node is returned can depend on
                                // that order.
                                if (predNode.flagB)
                                {
                                    return predNode.order;
                                }
                                predNode.flagA = true;
                                nextStepSet.Add(predNode);
                            }
                        }
                    }
                }
                priorityPathNodesQ = nextStepSet;

                ISet<Node> nextStepSetB = new HashSet<Node>();
                foreach (Node node in shorterPathNodesQ)
                {
                    for (int j = 0; j < node.predecessors.Length; j++)
                    {
                        if (node.predecessors[j].enabled)
                        {
                            Node predNode = node.predecessors[j].source;
                            if (!predNode.flagB) // ignore if it was already there.
                            {
                                if (predNode.flagA)
                                {
                                    return predNode.order;
                                }
                                predNode.flagB = true;
                                nextStepSetB.Add(predNode);
                            }
                        }
                    }
                }
                shorterPathNodesQ = nextStepSetB;
            }


        }


        /// <summary>
        /// Chooses which incoming edge CalculateLocalVariance follows when both of a node's edges
        /// lie inside the range.
        /// </summary>
        enum LocalVarianceType { MaxMeanPath, MinMeanPath }

        /// <summary>
        /// Builds one path from topolOrder[x] to topolOrder[n] by dynamic programming in
        /// topological order and returns the variance summed along it. Each node takes its aux
        /// values from an enabled incoming edge whose enabled source lies in [x, n]: the only such
        /// edge, or else the one with the higher (MaxMeanPath) or lower (MinMeanPath) source
        /// auxMean plus edge inherentMean, with ties going to edge 0. The node's own inherentMean
        /// and inherentVar are added too. When x equals n, the result is 0.
        /// </summary>
        private double CalculateLocalVariance(long x, long n, Node[] topolOrder, LocalVarianceType type)
        {
            for (long i = x; i <= n; i++)
            {
                // auxMean starts at negative infinity so that nodes not reachable from x lose
                // every max comparison. auxVar is reset to zero for every node in the range.
                topolOrder[i].auxMean = double.NegativeInfinity;
                topolOrder[i].auxVar = 0;
            }
            topolOrder[x].auxMean = 0;

            for (long i = x; i <= n; i++)
            {
                Node node = topolOrder[i];
                if (node.enabled)
                {
                    // 2 means no usable incoming edge lies in the range; the node then keeps its
                    // reset values.
                    int selectInstruction = 2;
                    if (node.predecessors.Length == 1 && node.predecessors[0].enabled &&
                        node.predecessors[0].source.enabled &&
                        x <= node.predecessors[0].source.order && node.predecessors[0].source.order <= n) // 1.
                    {
                        selectInstruction = 0; // this to separate the calculating path from the variance value CS. PCS. ICS..
                    }
                    else if (node.predecessors.Length == 2)
                    {


                        // With two edges, a single usable one is taken directly; only when both
                        // are usable does the type decide.
                        if (node.predecessors[0].enabled && node.predecessors[0].source.enabled &&
                            x <= node.predecessors[0].source.order && node.predecessors[0].source.order <= n
                            &&
                            (x > node.predecessors[1].source.order || node.predecessors[1].source.order > n ||
                            !node.predecessors[1].enabled || !node.predecessors[1].source.enabled))
                        {
                            selectInstruction = 0;
                        }
                        else if ((!node.predecessors[0].enabled ||
                            !node.predecessors[0].source.enabled ||
                            x > node.predecessors[0].source.order || node.predecessors[0].source.order > n) &&
                            x <= node.predecessors[1].source.order && node.predecessors[1].source.order <= n
                            && node.predecessors[1].enabled && node.predecessors[1].source.enabled)
                        {
                            selectInstruction = 1;
                        }
                        else if (x <= node.predecessors[0].source.order && node.predecessors[0].source.order <= n
                            && node.predecessors[0].enabled && node.predecessors[0].source.enabled
                            && x <= node.predecessors[1].source.order && node.predecessors[1].source.order <= n
                            && node.predecessors[1].enabled && node.predecessors[1].source.enabled)
                        {
                            if (type == LichtenbergPropageteRiskFilter.LocalVarianceType.MaxMeanPath &&
                                (node.predecessors[1].source.auxMean + node.predecessors[1].inherentMean) > (node.predecessors[0].source.auxMean + node.predecessors[0].inherentMean) ||
                                type == LichtenbergPropageteRiskFilter.LocalVarianceType.MinMeanPath &&
                                (node.predecessors[1].source.auxMean + node.predecessors[1].inherentMean) < (node.predecessors[0].source.auxMean + node.predecessors[0].inherentMean))
                            {
                                selectInstruction = 1;
                            }
                            else
                            {
                                selectInstruction = 0;
                            }
                        }
                    }



                    // The start node x gets no update, because none of its sources lie in the
                    // range, so it stays at mean 0 and variance 0.
                    if (selectInstruction < 2)
                    {
                        node.auxMean = node.predecessors[selectInstruction].source.auxMean +
                            node.predecessors[selectInstruction].inherentMean + node.inherentMean;
                        node.auxVar = node.predecessors[selectInstruction].source.auxVar +
                            node.predecessors[selectInstruction].inherentVar + node.inherentVar;

                        // Quick patch
                        node.auxVar = Math.Max(node.auxVar, 0);
                    }
                }
            }

            // n is a predecessor's order, so this is the variance gathered from the intersection
            // up to that predecessor.
            return topolOrder[n].auxVar;
        }

        /// <summary>
        /// Zeroes the accumulated values on every node and on each node's outgoing edges, along
        /// with the edges' criticality and priority figures; inherent values, aux fields and flags
        /// are left as they are.
        /// </summary>
        public override void Reset(Model projectModel)
        {
            foreach (Node node in projectModel.graphModel.topologicalOrder)
            {

                node.accVar = 0;
                node.accStd = 0;
                node.accMean = 0;

                foreach (Edge edge in node.sucessors)
                {
                    edge.accVar = 0;
                    edge.accStd = 0;
                    edge.accMean = 0;
                    edge.criticalityIndex = 0;
                    edge.localCriticalityIndex = 0;
                    edge.priorityFigure = 0;
                }
            }
        }
    }

}
