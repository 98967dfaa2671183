/*
 * Regional admin menu page. Its IndexPage builds a new RegionalIndex on each read, giving the base
 * admin page its regional start page.
 */
using ZenneTro.UI.Base.Abstractions;
using ZenneTro.UI.Base.Implementations;
using ui.themes.Regional;

namespace ZenneTro.UI.Themes.RU.Regional
{
    class RegionalAdmin : BaseAdminPage<AdminMenu>
    {
        public RegionalAdmin(App app) : base(app)
        {
        }

        protected override IBaseState IndexPage
        {
            get { return new RegionalIndex(Application); }
        }
    }
}
