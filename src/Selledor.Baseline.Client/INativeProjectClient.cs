/*
 * Declares a dual COM interface, so a caller can bind through its vtable or late through IDispatch
 * using the DispId number on each member. The GuidAttribute fixes the interface id that COM
 * clients look up. Many members take a uri string. Timestamps cross the boundary as DateTime,
 * which COM marshals as a DATE.
 */
using Selledor.Utils.Time;
using System;
using System.Security.Authentication;
using System.Runtime.InteropServices;
using Selledor.Baseline.Server.Common;

namespace Selledor.Baseline.Client {
    [GuidAttribute("B56B517B-46F9-47ec-BA54-4766989A093E")]
    [InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
    public interface INativeProjectClient
    {
        /// <summary>
        /// The DispIds are not in declaration order and skip 18 to 20 and 22. Late-bound callers
        /// use these numbers, so renumbering a member breaks them.
        /// </summary>
        [DispId(1)]
        string LoadProject(System.String uri);
        
        [DispId(13)]
        string LoadProjectRevision(String uri, DateTime revision);

        [DispId(2)]
        int SaveProject(System.String xmlProject, System.String uri);

        [DispId(3)]
        bool SomeError();

        [DispId(4)]
        string ExceptionName();

        [DispId(5)]
        string ExceptionMessage();

        [DispId(6)]
        string ExceptionStackTrace();

        [DispId(7)]
        int UnlockProject(System.String uri);

        [DispId(8)]
        DateTime[] AvailableRevisions(string uri);

        [DispId(9)]
        int CreateRevision(string uri, DateTime timestamp);

        [DispId(10)]
        int RemoveRevision(string uri, DateTime timestamp);

        [DispId(11)]
        string ShowSingleUserSelectionDialog(string uri);


        [DispId(12)]
        string[] GetUserMappingList(string uri);

        [DispId(14)]
        string ShowOpenRemoteProjectDialog();

        [DispId(15)]
        DateTime GetProjectCreationDate(string uri);

        [DispId(16)]
        DateTime GetServerTime(string uri);

        [DispId(17)]
        DateTime GetProjectExecutionDate(string uri);

        [DispId(21)]
        bool DoLogin(string uri);

        [DispId(23)]
        void SetBaselineServer(String serializedServer);

        /// <summary>
        /// Unlike CreateRevision, which takes one DateTime, this member takes all its revisions
        /// packed into a single string whose format is left to the implementing class.
        /// </summary>
        [DispId(24)]
        int CreateRevisions(string uri, string revisions);

        [DispId(25)]
        int RemoveRevisionsBetween(string uri, DateTime leftBound, DateTime rightBound);

        [DispId(26)]
        void ShowAboutDialog();

        [DispId(27)]
        string ExceptionData(string param);

        [DispId(28)]
        string GetBaselineServer();

        [DispId(29)]
        void CloseSession();

        [DispId(30)]
        void SetLanguage(int lang);
    }
}
