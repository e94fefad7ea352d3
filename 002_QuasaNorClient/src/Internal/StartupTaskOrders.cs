/*
 * Four startup task ordering constants, running from Early at -10 to Late at 10.
 */
using Noodle;

namespace Internal
{
    internal sealed class StartupTaskOrders
    {
        public static int Early = -10;
        public static int Common = 0;
        public static int Implementation = 5;
        public static int Late = 10;
    }
}
