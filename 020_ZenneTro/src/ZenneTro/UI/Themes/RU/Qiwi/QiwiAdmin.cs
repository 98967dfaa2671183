using ZenneTro.UI.Base.Abstractions;
using ZenneTro.UI.Base.Implementations;
using ui.Shared.Structs;
using ui.themes.Qiwi;

namespace ZenneTro.UI.Themes.RU.Qiwi
{
    class QiwiAdmin : BaseAdminPage<AdminMenu>
    {
        public QiwiAdmin( App app ) : base( app )
        {
        }

        protected override IBaseState IndexPage
        {
            get { return new QiwiIndex( Application ); }
        }
    }
}
