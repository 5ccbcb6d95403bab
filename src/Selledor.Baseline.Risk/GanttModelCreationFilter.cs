/*
 * Builds the scheduling graph that the risk simulation walks. Each task step marker and each
 * milestone becomes a node, and each task step becomes an edge between its markers. Simple,
 * probabilistic and conditional relationships become lag-weighted edges, a shared start and finish
 * node close the graph, and each restriction adds its own pair of nodes. Adjacency is kept twice:
 * as successor lists in a local dictionary, used only to build the topological order, and as
 * predecessor and successor edge arrays on the nodes. Apply ends by publishing the adapters, the
 * lookup dictionaries and the topological order into the model for the other filters.
 */
using System;
using System.Collections.Generic;
using Selledor.Baseline.ProjectModel;
using Selledor.Utils.Time;
using Selledor.Baseline.Risk.Config;

using Task = Selledor.Baseline.ProjectModel.Task;
using Milestone = Selledor.Baseline.ProjectModel.Milestone;
namespace Selledor.Baseline.Risk
{
    internal class GanttModelCreationFilter : ModelFilter
    {
        /// <summary>
        /// Set in Initialize and read by Apply for time_simulation.calculation_method; Reset clears
        /// it.
        /// </summary>
        private RiskConfig config;

        public override void Initialize(Model projectModel)
        {
            config = (RiskConfig)projectModel.modelProperty[ModelConst.RISK_SIMULATION_CONFIG];
        }

        public override void Apply(Model projectModel)
        {
            // Successor lists keyed by node, fed only to GraphUtils.CreateTopologicalOrder at the
            // end.
            IDictionary<Node, List<Node>> graph = new Dictionary<Node, List<Node>>();
            // The anchor-to-node and node-to-anchor maps cover step markers and milestones only;
            // restriction, start and finish nodes have no anchor.
            IDictionary<RelationshipAnchor, Node> schedulanchor2NodeDictionary = new Dictionary<RelationshipAnchor, Node>();
            IDictionary<Node, RelationshipAnchor> node2TimeAnhorsDictionary = new Dictionary<Node, RelationshipAnchor>();
            
          
            // Steps and their edges are mapped in both directions, so later code can find the edge
            // that stands for a step and the step behind an edge.
            IDictionary<Step, Edge> stepsEdgesDictionary = new Dictionary<Step, Edge>();
            IDictionary<Edge, Step> edgesStepDictionary = new Dictionary<Edge, Step>();
            IDictionary<Restriction, Edge> restrictionEdgeDictionary = new Dictionary<Restriction, Edge>();

            //requerimos que no hay tareas sin fecha de inicio
            ((MetaEntity)projectModel.project).Start.SetDate(((MetaEntity)projectModel.project.WbsSummaryRoot).Start.GetRealDate());
            // Converts time points and lags into numeric durations. It is stored in the model so
            // filters initialized later, such as ConditionalBranchFilter, can read it.
            ITimeAdapter timeAdapter = CreateTimeAdapter(config.time_simulation.calculation_method);
            projectModel.modelProperty.Add(ModelConst.TIME_ADAPTER, timeAdapter);
            projectModel.modelProperty.Add(ModelConst.RESULT_ADAPTER, CreateResultAdapter(config.time_simulation.calculation_method, projectModel.project.Start, projectModel.project.Calendar));

            // Start and finish are synthetic nodes with fresh Guids, and neither has an anchor.
            Node startNode = new Node(Guid.NewGuid(), 0, NodeType.START);
            Node finishNode = new Node(Guid.NewGuid(), 0, NodeType.FINISH);

            graph.Add(startNode, new List<Node>());
            graph.Add(finishNode, new List<Node>());

            //Se arma un  1 grafo con nodos para cada hito y estado dentro de cada tarea (step marker) y dependencias para cada step
            int taskStart;
            Node currentMarkerNode, currentStepStart, currentStepEnd;
            Edge currentStepEdge;
            foreach (Task task in projectModel.projectDigest.taskDigest.Keys)
            {
                // Task start as an int duration; the cast truncates any fraction.
                taskStart = (int)timeAdapter.GetDuration(task.Start);

                foreach (StepMarker marker in task.StepMarkers)
                {
                    //Create node and link
                    currentMarkerNode = new Node(task.Id, task.StepMarkers.IndexOf(marker), NodeType.STEP_MARKER, task.Name);
                    // Marker date is the task start plus the duration from task start to the
                    // marker position: a task at 10 with a marker 3 units in gives 13.
                    currentMarkerNode.startDate = taskStart + (int)timeAdapter.GetDuration(task.Start, marker.Position);
                    // Dictionary.Add throws if the same marker is already mapped.
                    schedulanchor2NodeDictionary.Add(marker, currentMarkerNode);
                    node2TimeAnhorsDictionary.Add(currentMarkerNode, marker);
                    graph.Add(currentMarkerNode, new List<Node>());

                }

                foreach (Step step in task.Steps)
                {
                    // Step start and end must be markers of this task mapped in the loop above, or
                    // the lookup throws.
                    currentStepEnd = schedulanchor2NodeDictionary[step.End];
                    currentStepStart = schedulanchor2NodeDictionary[step.Start];

                    //Este peso se modifica cada vez que se saca un escenario
                    //para evitar instantiar muchos edges
                    currentStepEdge = new Edge(currentStepStart, currentStepEnd, 0);
                    // Step edges are flagged as non-relationships, unlike the lag edges built
                    // further down.
                    currentStepEdge.IsRelationship = false;


                    // Each array grows by one per edge, so the edge appears once in the end node's
                    // predecessors and once in the start node's successors. The same append
                    // pattern repeats for every edge type below.
                    Array.Resize(ref currentStepEnd.predecessors, currentStepEnd.predecessors.Length + 1);
                    currentStepEnd.predecessors[currentStepEnd.predecessors.Length - 1] = currentStepEdge;
                    Array.Resize(ref currentStepStart.sucessors, currentStepStart.sucessors.Length + 1);
                    currentStepStart.sucessors[currentStepStart.sucessors.Length - 1] = currentStepEdge;
                    // Both maps receive the edge just appended to the end node, which is
                    // currentStepEdge itself.
                    stepsEdgesDictionary.Add(step, currentStepEnd.predecessors[currentStepEnd.predecessors.Length - 1]);
                    edgesStepDictionary.Add(currentStepEnd.predecessors[currentStepEnd.predecessors.Length - 1], step);

                    // The local list mirrors the edge so the topological sort sees the same
                    // dependency.
                    graph[currentStepStart].Add(currentStepEnd);
                }
            }

            Node currentMilestoneNode;
            foreach (Milestone milestone in projectModel.project.Milestones)
            {
                currentMilestoneNode = new Node(milestone.Id, 0, NodeType.MILESTONE, milestone.Name);
                // A milestone node starts at its estimated date, converted to an int duration.
                currentMilestoneNode.startDate = (int)timeAdapter.GetDuration(milestone.EstimatedDate);
                schedulanchor2NodeDictionary.Add(milestone, currentMilestoneNode);
                node2TimeAnhorsDictionary.Add(currentMilestoneNode, milestone);
                
                graph.Add(currentMilestoneNode, new List<Node>());
            }

            //Se arman los nodos y ejes entre hitos
            foreach (SimpleRelationship simpleRel in projectModel.project.Relationships)
            {
                Node endNode = schedulanchor2NodeDictionary[simpleRel.ToAnchor];
                Node startNode2 = schedulanchor2NodeDictionary[simpleRel.From];
                // The lag is measured from the From anchor's time stamp, and the converted value
                // is also kept as plannedWeigth.
                double lag = timeAdapter.GetDuration(simpleRel.From.GetTimeStamp(), simpleRel.Lag);
                Edge currentEdge = new Edge(startNode2, endNode, lag);// el lag no es lineal con la fecha inicial
                currentEdge.plannedWeigth = lag;
                currentEdge.IsRelationship = true;
                Array.Resize(ref endNode.predecessors, endNode.predecessors.Length + 1);
                endNode.predecessors[endNode.predecessors.Length - 1] = currentEdge;
                Array.Resize(ref startNode2.sucessors, startNode2.sucessors.Length + 1);
                startNode2.sucessors[startNode2.sucessors.Length - 1] = currentEdge;

                graph[startNode2].Add(endNode);

            }

            Node endNode2;
            Node startNode3;
            double lag2;
            Edge currentEdge2;
            // Every association of a probabilistic relationship gets its own edge here;
            // ProbabilisticBranchFilter decides per scenario which of them stay active.
            foreach(ProbabilisticRelationship probRel in projectModel.project.ProbabilisticRelationships)
            {
                startNode3 = schedulanchor2NodeDictionary[probRel.From];
                foreach(ProbabilisticAssociation probAss in probRel.To)
                {
                    endNode2 = schedulanchor2NodeDictionary[probAss.Anchor];
                    // Here the lag is measured from the association's own From anchor.
                    lag2 = timeAdapter.GetDuration(probAss.From.GetTimeStamp(), probAss.Lag);
                    currentEdge2 = new Edge(startNode3, endNode2, lag2);
                    currentEdge2.plannedWeigth = lag2;
                    currentEdge2.IsRelationship = true;
                    Array.Resize(ref endNode2.predecessors, endNode2.predecessors.Length + 1);
                    endNode2.predecessors[endNode2.predecessors.Length - 1] = currentEdge2;
                    Array.Resize(ref startNode3.sucessors, startNode3.sucessors.Length + 1);
                    startNode3.sucessors[startNode3.sucessors.Length - 1] = currentEdge2;

                    graph[startNode3].Add(endNode2);

                }
            }

            Node endNode3;
            Node startNode4;
            double lag3;
            Edge currentEdge3;
            // Conditional associations are wired the same way. ConditionalBranchFilter later
            // disables, per scenario, those whose limits the source weight misses.
            foreach (ConditionalRelationship condRel in projectModel.project.ConditionalRelationships)
            {
                startNode4 = schedulanchor2NodeDictionary[condRel.From];
                foreach (ConditionalAssociation condAss in condRel.To)
                {
                    endNode3 = schedulanchor2NodeDictionary[condAss.Anchor];
                    lag3 = timeAdapter.GetDuration(condAss.From.GetTimeStamp(), condAss.Lag);
                    currentEdge3 = new Edge(startNode4, endNode3, lag3);
                    currentEdge3.plannedWeigth = lag3;
                    currentEdge3.IsRelationship = true;
                    Array.Resize(ref endNode3.predecessors, endNode3.predecessors.Length + 1);
                    endNode3.predecessors[endNode3.predecessors.Length - 1] = currentEdge3;
                    Array.Resize(ref startNode4.sucessors, startNode4.sucessors.Length + 1);
                    startNode4.sucessors[startNode4.sucessors.Length - 1] = currentEdge3;

                    graph[startNode4].Add(endNode3);

                }
            }

            //Se marcan los nodos alcanzables por el start y que pueden desembocar en el finish
            double weight;
            Edge currentEdge4;
            Edge currentEdge5;
            // At this point the graph holds only start, finish, marker and milestone nodes, so
            // every node looked up in node2TimeAnhorsDictionary has an anchor.
            foreach (Node node in graph.Keys)
            {
                if (node != startNode && node != finishNode)
                {
                    // A node with no incoming edge is linked from start with a weight equal to its
                    // anchor's time stamp as a duration.
                    if (node.predecessors.Length == 0)
                    {
                        weight = timeAdapter.GetDuration(node2TimeAnhorsDictionary[node].GetTimeStamp());
                        currentEdge4 = new Edge(startNode, node, weight);
                        currentEdge4.plannedWeigth = weight;
                        Array.Resize(ref node.predecessors, node.predecessors.Length + 1);
                        node.predecessors[node.predecessors.Length - 1] = currentEdge4;
                        Array.Resize(ref startNode.sucessors, startNode.sucessors.Length + 1);
                        startNode.sucessors[startNode.sucessors.Length - 1] = currentEdge4;

                        graph[startNode].Add(node);
                    }

                    // A node with no outgoing edge gets a zero-weight edge to finish, so its paths
                    // end there.
                    if (graph[node].Count == 0)
                    {
                        graph[node].Add(finishNode);
                        currentEdge5 = new Edge(node, finishNode, 0);
                        currentEdge5.plannedWeigth = 0;
                        Array.Resize(ref finishNode.predecessors, finishNode.predecessors.Length + 1);
                        finishNode.predecessors[finishNode.predecessors.Length - 1] = currentEdge5;
                        Array.Resize(ref node.sucessors, node.sucessors.Length + 1);
                        node.sucessors[node.sucessors.Length - 1] = currentEdge5;
                    }
                }
            }

            foreach (Task task in projectModel.projectDigest.taskDigest.Keys)
            {
                if (task.FixedStart)
                {
                    //Se le pone por default el constraint a todas las filas entrantes para respetar fix start false
                    Node initialStepNode = schedulanchor2NodeDictionary[task.Steps[0].Start];
                    foreach (Edge edge in initialStepNode.predecessors)
                    {
                        edge.canIncrease = true;
                    }

                    int startValue = 0;
                    if (task.FixedStart)
                    {
                        startValue = (int)timeAdapter.GetDuration(task.FixedStartDate);
                    }
                    else 
                    { 
                        startValue = (int)timeAdapter.GetDuration(task.Start);
                    }

                    // Each marker of a fixed-start task is flagged and moved to the fixed date
                    // plus its offset from task start. For example, a fixed date of 20 with an
                    // offset of 5 gives 25, replacing the date set from task.Start earlier.
                    for (int i = 0; i < task.StepMarkers.Count; i++)
                    {
                        Node currentNode = schedulanchor2NodeDictionary[task.StepMarkers[i]];
                        currentNode.fixedStart = true;
                        currentNode.startDate = startValue + (int)timeAdapter.GetDuration(task.Start, task.StepMarkers[i].Position);
                    }

                }
                
            }

            foreach (Milestone milestone in projectModel.project.Milestones)
            {
                Node milestoneStepNode = schedulanchor2NodeDictionary[milestone];
                // Fixed-start milestones keep their estimated date as startDate; only the flag and
                // their incoming edges' canIncrease change.
                if (milestone.FixedStart)
                {
                    milestoneStepNode.fixedStart = true;
                    foreach (Edge edge in milestoneStepNode.predecessors)
                    {
                        edge.canIncrease = true;
                    }
                }                

            }

            //Armamos aristas y nodos para cada restrincion externa
            if (projectModel.modelProperty.ContainsKey(ModelConst.RESTRICTION_LIST))
            {
                List<Restriction> restrictions = (List<Restriction>)projectModel.modelProperty[ModelConst.RESTRICTION_LIST];
                Node restStart;
                Node restEnd;
                Node restRelationStart;
                Node restRelationEnd;
                Edge restrictionEdge;
                double restCParams;

                // Each restriction becomes a chain: start, then restriction start, then
                // restriction finish, then the target anchor's node. The first two edges weigh 0,
                // and the last carries the restriction lag.
                foreach (Restriction restriction in restrictions)
                {
                    restStart = new Node(Guid.NewGuid(), 0, NodeType.RESTRICTION, @"restriction start");
                    restEnd = new Node(Guid.NewGuid(), 0, NodeType.RESTRICTION, @"restriction finish");
                    graph.Add(restStart, new List<Node>());
                    graph.Add(restEnd, new List<Node>());

                    //mock dependencies start
                    restRelationStart = startNode;
                    restRelationEnd = restStart;
                    restrictionEdge = new Edge(restRelationStart, restRelationEnd, 0);
                    Array.Resize(ref restRelationEnd.predecessors, restRelationEnd.predecessors.Length + 1);
                    restRelationEnd.predecessors[restRelationEnd.predecessors.Length - 1] = restrictionEdge;
                    Array.Resize(ref restRelationStart.sucessors, restRelationStart.sucessors.Length + 1);
                    restRelationStart.sucessors[restRelationStart.sucessors.Length - 1] = restrictionEdge;
                    graph[restRelationStart].Add(restRelationEnd);

                    //mock dependencies end
                    restRelationStart = restStart;
                    restRelationEnd = restEnd;
                    restrictionEdge = new Edge(restRelationStart, restRelationEnd, 0);
                    Array.Resize(ref restRelationEnd.predecessors, restRelationEnd.predecessors.Length + 1);
                    restRelationEnd.predecessors[restRelationEnd.predecessors.Length - 1] = restrictionEdge;
                    Array.Resize(ref restRelationStart.sucessors, restRelationStart.sucessors.Length + 1);
                    restRelationStart.sucessors[restRelationStart.sucessors.Length - 1] = restrictionEdge;
                    graph[restRelationStart].Add(restRelationEnd);
                    //end adding restriction

                    restrictionEdgeDictionary.Add(restriction, restrictionEdge);


                    //define target
                    restRelationStart = restEnd;
                    // TargetAnchor must be a marker or milestone mapped above, or the lookup
                    // throws.
                    restRelationEnd = schedulanchor2NodeDictionary[restriction.TargetAnchor];
                    // Restriction lag is measured from the project start instead of from an
                    // anchor.
                    restCParams = timeAdapter.GetDuration(projectModel.project.Start, restriction.Lag);// el lag no es lineal con la fecha inicial
                    restrictionEdge = new Edge(restRelationStart, restRelationEnd, restCParams);

                    // Only the target edge is flagged as a relationship; the two zero-weight edges
                    // keep the Edge default.
                    restrictionEdge.IsRelationship = true;
                    Array.Resize(ref restRelationEnd.predecessors, restRelationEnd.predecessors.Length + 1);
                    restRelationEnd.predecessors[restRelationEnd.predecessors.Length - 1] = restrictionEdge;
                    Array.Resize(ref restRelationStart.sucessors, restRelationStart.sucessors.Length + 1);
                    restRelationStart.sucessors[restRelationStart.sucessors.Length - 1] = restrictionEdge;

                    graph[restRelationStart].Add(restRelationEnd);
                }
            }

           

            // ConditionalBranchFilter and ProbabilisticBranchFilter read the dictionaries
            // published here in their Initialize.
            projectModel.modelProperty.Add(ModelConst.NODES_TO_RELANCHORS_DICTIONARY, node2TimeAnhorsDictionary);
            projectModel.modelProperty.Add(ModelConst.RELANCHORS_TO_NODES_DICTIONARY, schedulanchor2NodeDictionary);
            projectModel.modelProperty.Add(ModelConst.STEPS_EDGES_DICTIONARY, stepsEdgesDictionary);
            projectModel.modelProperty.Add(ModelConst.EDGES_STEPS_DICTIONARY, edgesStepDictionary);
            projectModel.modelProperty.Add(ModelConst.RESTRICTIONS_EDGES_DICTIONARY, restrictionEdgeDictionary);
            // The branch filters' Reset walks this order, rooted at startNode, to re-enable nodes
            // and edges.
            projectModel.graphModel.topologicalOrder = GraphUtils.CreateTopologicalOrder(graph, startNode);
        }

        /// <summary>
        /// Apply reads config, so Initialize must run again after Reset before the next Apply.
        /// </summary>
        public override void Reset(Model projectModel)
        {
            config = null;
        }

        /// <summary>
        /// Chooses how durations are computed, and unknown modes throw. DURATION_MINUS_WORKING_DAYS
        /// computes with plain durations and leaves its difference to the result adapter.
        /// </summary>
        private ITimeAdapter CreateTimeAdapter(WorkingDaysMode workingDaysMode)
        {
            switch (workingDaysMode)
            {
                case WorkingDaysMode.DURATION:
                    return new DurationTimeAdapter();
                case WorkingDaysMode.WORKING_DAYS:
                    return new WorkingDaysTimeAdapter();
                case WorkingDaysMode.DURATION_MINUS_WORKING_DAYS:
                    return new DurationTimeAdapter();
                default:
                    throw new Exception("Calculation method not implemented");
            }
        }

        /// <summary>
        /// Pairs a result adapter with each calculation mode. Only the DURATION_MINUS_WORKING_DAYS
        /// adapter is given the project start and calendar, and unknown modes throw.
        /// </summary>
        private IResultTimeAdapter CreateResultAdapter(WorkingDaysMode workingDaysMode, TimePoint projectStart, WorkingCalendar projectCalendar)
        {
            switch (workingDaysMode)
            {
                case WorkingDaysMode.DURATION:
                    return new DummynDurationResultTimeAdapter();
                case WorkingDaysMode.WORKING_DAYS:
                    return new DummyWdResultTimeAdapter();
                case WorkingDaysMode.DURATION_MINUS_WORKING_DAYS:
                    return new ToWorkingDaysResultTimeAdapter(projectStart, projectCalendar);
                default:
                    throw new Exception("Calculation method not implemented");
            }
        }
    }
}
