// Stand-in for the Welririx framework (the maker's, which can't be had): the namespaces that the
// screens import and use nothing of, each with one empty placeholder type.
namespace Welririx.Core.Business
{
    public class Placeholder
    {
    }
}

namespace Welririx.Data.SqlConversion
{
    public class Placeholder
    {
    }
}

namespace Welririx.Logging
{
    public class Placeholder
    {
    }
}

namespace Welririx.Utilities
{
    public class Placeholder
    {
    }
}

namespace Welririx.Log
{
    public class Log
    {
    }

    public enum LogLevel
    {
    }
}

namespace Welririx.Log.Client
{
    public class Placeholder
    {
    }
}

namespace Welririx.UI.Utilities
{
    public class Placeholder
    {
    }
}

namespace Welririx.UI.Web.Applet
{
    public class Placeholder
    {
    }
}

namespace Welririx.User.OutputProfile
{
    public class Placeholder
    {
    }
}
