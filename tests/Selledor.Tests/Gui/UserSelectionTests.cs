/*
 * Checks how UserListManager turns the users returned by its IUserService into the forms its two
 * interfaces give out. The native interface gives colon-joined strings. The managed interface
 * gives User objects or a map keyed by Sid. Each test builds a manager over a proxy service. The
 * dialog tests queue an action with Dialogs.OnNext that picks rows and then accepts or cancels the
 * dialog opened by the following call.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Selledor.Baseline.GUI.UserSelectionDialog;
using Selledor.Tests.Server;
using SelleDor.Baseline.Security.Common;
using Xunit;

namespace Selledor.Tests.Gui
{
    public class UserSelectionTests
    {
        private static readonly User Ana = new User("S-1-5-21-1-2-3-1001") { Name = "Ana Planner", UserName = "BASELINE\\aplanner" };
        private static readonly User Ben = new User("S-1-5-21-1-2-3-1002") { Name = "Ben Builder", UserName = "BASELINE\\bbuilder" };

        private static UserListManager Manager(params User[] users)
        {
            // The handler ignores the method name and arguments, so any call on the service
            // returns a new list of the given users in the given order.
            var service = new Fake<IUserService>((method, args) => new List<User>(users));
            return new UserListManager { UserService = service.Object };
        }

        [Fact]
        public void UsersAreGivenAsNameAccountSidAndMappedBySid()
        {
            INativeUserSelectionManager native = Manager(Ana, Ben);
            Assert.Equal(new[] { "Ana Planner:BASELINE\\aplanner:S-1-5-21-1-2-3-1001", "Ben Builder:BASELINE\\bbuilder:S-1-5-21-1-2-3-1002" },
                native.GetUserMappingList());

            // This user has the same Sid as the first one, so with three users in, the map holds
            // two entries and that Sid maps to the later user.
            var again = new User(Ana.Sid) { Name = "Ana again" };
            IUserSelectionManager managed = Manager(Ana, Ben, again);
            var map = managed.GetUserMappingList();
            Assert.Equal(2, map.Count);
            Assert.Equal("Ana again", map[Ana.Sid].Name);
        }

        [Fact]
        public void TheDialogGivesThePickedUserOrNothingWhenCancelled()
        {
            INativeUserSelectionManager native = Manager(Ana, Ben);
            Dialogs.OnNext(dialog =>
            {
                dialog.Find<ListView>("Users").Items[1].Selected = true;
                dialog.Accept();
            });
            Assert.Equal("Ben Builder:BASELINE\\bbuilder:S-1-5-21-1-2-3-1002", native.ShowSingleUserSelectionDialog());

            Dialogs.OnNext(dialog =>
            {
                dialog.Find<ListView>("Users").Items[1].Selected = true;
                dialog.CancelButton.PerformClick();
            });
            Assert.Equal("", native.ShowSingleUserSelectionDialog());

            IUserSelectionManager managed = Manager(Ana, Ben);
            Dialogs.OnNext(dialog =>
            {
                ListView list = dialog.Find<ListView>("Users");
                list.Items[0].Selected = true;
                list.Items[1].Selected = true;
                dialog.Accept();
            });
            Assert.Equal(new[] { Ana, Ben }, managed.ShowMultipleUserSelectionDialog());
        }
    }
}
