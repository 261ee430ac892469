// Stand-in for the client runtime's smaller services, which the client only creates and
// registers: design-time services (NG.Windows.Design), data checks (NG.ViewControl.Base), the
// common helper (NG.Helper), manager rights (NG.Security.Runtime), the policy marker of managers
// (NG.Windows.View.Base), the resource reader (NG.Resources) and the portal's session type (i6.Web).
namespace NG.Windows.Design
{
    public interface IFormDesigner
    {
    }

    public interface ILegacyFormDesignProvider
    {
    }

    public interface IFormDesignLoaderServiceGeneric
    {
    }

    public class FormDesignLoaderServiceGeneric : IFormDesignLoaderServiceGeneric
    {
    }

    public interface IEventHandlerRegistrationService
    {
    }

    public class EventHandlerRegistrationService : IEventHandlerRegistrationService
    {
    }

    public class UserDefineFieldService : ILegacyFormDesignProvider
    {
    }
}

namespace NG.ViewControl.Base
{
    public interface ISupportCheckData
    {
    }

    public class SupportCheckData : ISupportCheckData
    {
    }
}

namespace NG.Helper
{
    public interface ICommonHelper
    {
    }

    public class CommonHelperService : ICommonHelper
    {
    }
}

namespace NG.Security.Runtime
{
    public interface IManagerRightService
    {
    }

    public class ManagerRightService : IManagerRightService
    {
    }
}

namespace NG.Windows.View.Base
{
    /// <summary>
    /// A manager whose forms the function navigator opens implements this interface.
    /// </summary>
    public interface IFormPolicyManager
    {
    }
}

namespace NG.Resources
{
    using System;
    using System.ComponentModel;

    /// <summary>
    /// Reads a type's resource strings (its .resx) for the current UI culture.
    /// </summary>
    public class NGResourceManage
    {
        private readonly ComponentResourceManager resources;

        public NGResourceManage(Type type)
        {
            resources = new ComponentResourceManager(type);
        }

        public string GetString(string name)
        {
            return resources.GetString(name);
        }
    }
}

namespace i6.Web
{
    /// <summary>
    /// The web portal's session information; the client keeps a field of this type.
    /// </summary>
    public class i6WebAppInfo
    {
    }
}
