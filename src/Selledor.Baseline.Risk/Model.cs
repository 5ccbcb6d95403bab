/*
 * Shared state that every filter reads and changes in turn: the project, its digest, the graph,
 * the gain summary and a string-keyed property bag through which filters pass configuration and
 * lookup tables. The constructor creates only the graph and the bag; project, digest and gains
 * stay null until assigned.
 */
using System;
using System.Collections.Generic;
using Selledor.Baseline.ProjectModel;
using Selledor.Baseline.Risk.Config;

namespace Selledor.Baseline.Risk
{
	public class Model
	{
		public Project project;
        public ProjectDigest projectDigest; 
        public Graph graphModel;
        public GainSummary gains;
        public IDictionary<string,Object> modelProperty;

        /// <summary>
        /// Reads project directly, so it throws when project has not been assigned.
        /// </summary>
        public Boolean HasProbabilisticBranch
        {
            get
            {
                return project.ProbabilisticRelationships.Count > 0;
            }
        }

        public Boolean HasConditionalBranch
        {
            get 
            {
                return project.ConditionalRelationships.Count > 0;
            }
        }

        public Model()
        {
            graphModel = new Graph();
            modelProperty = new Dictionary<string, object>();
            
        }
	}
}
