/*
 * Defines how a risk-result control is loaded: with a single RiskResult, with one ResultCollection
 * for a target, or with collections keyed by date. The collection loads come in typed forms and in
 * string, int and object-array forms. LoadRevision switches to one of those dates.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Selledor.Baseline.Risk.Result;

namespace Selledor.Baseline.GUI.Common {
	/// <summary>
	/// ComVisible(false) keeps this interface out of the assembly's COM type exposure.
	/// </summary>
	[ComVisible (false)]
	public interface IResultCollectionControl {
		void LoadRiskResult(RiskResult aResult, GenericBaselineResultControl.TypeOfRisk type);
		void LoadResultCollection(ResultCollection aResult, GenericBaselineResultControl.TypeOfRisk type, Guid target);
		void LoadResultCollection(string aResult, int type, string target);
		void LoadListOfResultCollections(Dictionary<DateTime, ResultCollection> revisions, GenericBaselineResultControl.TypeOfRisk type, Guid target);
		void LoadListOfResultCollections(ref object[] datetimes, ref object[] results, int typeOfRisk, string target);		
		void LoadRevision(DateTime date);
	}
}
