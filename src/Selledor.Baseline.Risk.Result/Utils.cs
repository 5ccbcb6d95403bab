/*
 * Renames one entity everywhere in a risk result tree, matched by Guid. The ResultCollection
 * overload walks the time, cost and cashflow sections and passes each RiskResult it reaches to an
 * overload that visits five pareto arrays. Those set name on every Entity or AnchorReference whose
 * id parses to the given Guid. Cashflow project entities then get a second pass that matches the
 * Guid text inside the name.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Selledor.Baseline.Risk.Result
{
    public class Utils
    {
        #region Constants

        /// <summary>
        /// Splits a cashflow pareto entity name into the part kept and the display name that gets
        /// replaced.
        /// </summary>
        private static string CASHFLOW_PARETO_SEPARATOR = "|";

        #endregion

        #region Public Methods


        public static void ChangeEntityName(ResultCollection riskResult, Guid entityId, string entityNewName)
        {
            // A null collection, or a null time, cost or cashflow section, is skipped without
            // error.
            if (riskResult != null) {
                if (riskResult.time_risk_result != null) {
                    if (riskResult.time_risk_result.milestones_duration != null) {
                        Array.ForEach(riskResult.time_risk_result.milestones_duration, r => ChangeEntityName(r.result, entityId, entityNewName));
                    }
                    if (riskResult.time_risk_result.summaries_duration != null) {
                        Array.ForEach(riskResult.time_risk_result.summaries_duration, r => ChangeEntityName(r.result, entityId, entityNewName));
                    }
                    if (riskResult.time_risk_result.tasks_duration != null) {
                        Array.ForEach(riskResult.time_risk_result.tasks_duration, r => ChangeEntityName(r.result, entityId, entityNewName));
                    }
                    // Each RiskResult passed on, including project results and each r.result, must
                    // be non-null, since the RiskResult overload reads its arrays directly.
                    ChangeEntityName(riskResult.time_risk_result.project_duration, entityId, entityNewName);
                }
                if (riskResult.cost_risk_result != null) {
                    if (riskResult.cost_risk_result.summaries_cost != null) {
                        Array.ForEach(riskResult.cost_risk_result.summaries_cost, r => ChangeEntityName(r.result, entityId, entityNewName));
                    }
                    ChangeEntityName(riskResult.cost_risk_result.project_cost, entityId, entityNewName);
                }
                if (riskResult.cashflow_risk_result != null) {
                    if (riskResult.cashflow_risk_result.summaries_cashflow != null) {
                        Array.ForEach(riskResult.cashflow_risk_result.summaries_cashflow, r => ChangeEntityName(r.result, entityId, entityNewName));
                    }
                    ChangeEntityName(riskResult.cashflow_risk_result.project_cashflow, entityId, entityNewName);
                    // Runs after the exact-id pass on the same entity_pareto array, and catches
                    // entities whose name, not id, carries the Guid.
                    ChangeEntityNameForCashflowParetoCheto(riskResult.cashflow_risk_result.project_cashflow.entity_pareto, entityId, entityNewName);
                }
            }
        }


        /// <summary>
        /// Each pareto array may be null; the array overloads skip null arrays, so only the
        /// riskResult itself must exist.
        /// </summary>
        public static void ChangeEntityName(RiskResult riskResult, Guid entityId, string entityNewName)
        {
            Utils.ChangeEntityName(riskResult.critical_path_pareto, entityId, entityNewName);
            Utils.ChangeEntityName(riskResult.critical_task_pareto, entityId, entityNewName);
            Utils.ChangeEntityName(riskResult.entity_pareto, entityId, entityNewName);
            Utils.ChangeEntityName(riskResult.path_pareto, entityId, entityNewName);
            Utils.ChangeEntityName(riskResult.variance_pareto, entityId, entityNewName);
        }
        public static void ChangeEntityName(Path[] path, Guid entityId, string entityNewName)
        {
            if (path != null) {
                Array.ForEach(path, p => Utils.ChangeEntityName(p.anchor_reference, entityId, entityNewName));
            }
        }


        public static void ChangeEntityName(Entity[] entities, Guid entityId, string entityNewName)
        {
            if (entities != null) {
                // Every entity id in a non-null array must parse as a Guid, because new Guid
                // throws on malformed text. Matching compares Guid values, so the letter case of
                // the id text does not matter.
                Entity[] ents = Array.FindAll(entities, t => entityId.Equals(new Guid(t.id)));
                Array.ForEach(ents, e => e.name = entityNewName);
            }
        }


        public static void ChangeEntityName(Risk.Result.AnchorReference[] anchorReferences, Guid entityId, string entityNewName)
        {
            if (anchorReferences != null) {
                Risk.Result.AnchorReference[] refs = Array.FindAll(anchorReferences, t => entityId.Equals(new Guid(t.id)));
                Array.ForEach(refs, e => e.name = entityNewName);
            }
        }


        #endregion

        #region Private Methods


        #region Cashflow Pareto Cheto

        
        private static void ChangeEntityNameForCashflowParetoCheto(Risk.Result.Entity[] entities, Guid entityId, string entityNewName)
        {
            if (entities != null) {
                // Guid.ToString gives hyphenated lowercase text, and the name is lowered too, so
                // the match ignores case.
                string idInLowerCase = entityId.ToString().ToLower();
                Entity[] cashflowParetoEntities = Array.FindAll(entities, t => t.name.ToLower().Contains(idInLowerCase));           
                
                Array.ForEach(cashflowParetoEntities, e => {
                    // Keeps the text before the first separator. For example, "abc|Old" becomes
                    // "abc" and then "abc|New". A matching name must contain the separator for
                    // Remove to get a valid index.
                    e.name = e.name.Remove(e.name.IndexOf(CASHFLOW_PARETO_SEPARATOR));
                    e.name = e.name + CASHFLOW_PARETO_SEPARATOR + entityNewName;
                });
            }
        }


        #endregion


        #endregion
    }
}
