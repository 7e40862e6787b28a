/*
 * Checks that after a ListView's adapter is replaced, row clicks reach only the adapter now set
 * and not the one it replaced.
 */
using System.Collections;
using System.Collections.Generic;
using Android.App;
using Android.Widget;
using MIRITIA.Components.UI;
using Xunit;

namespace Surveying.Tests.ComponentsUI
{
    public class ListAdapterTests
    {
        [Fact]
        public void AdvanceListViewAdapter_OnlyTheListsAdapterTellsRowClicks()
        {
            var list = new ListView(Application.Context);
            var clicks = new List<string>();
            var old = new AdvanceListViewAdapter(null, Application.Context, list, new ArrayList(), 0);
            old.OnItemClick += (s, e) => clicks.Add("old " + e.Position);
            list.Adapter = old;
            var reloaded = new AdvanceListViewAdapter(null, Application.Context, list, new ArrayList(), 0);
            reloaded.OnItemClick += (s, e) => clicks.Add("new " + e.Position);
            list.Adapter = reloaded;

            // Both clicks go to the reloaded adapter with their positions, 2 then 0; the old
            // handler must record nothing.
            list.PerformItemClick(null, 2, 2);
            list.PerformItemClick(null, 0, 0);
            Assert.Equal(new[] { "new 2", "new 0" }, clicks);
        }
    }
}
