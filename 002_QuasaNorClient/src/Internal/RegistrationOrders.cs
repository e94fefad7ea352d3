/*
 * Three registration ordering constants: Common 0, Implementation 5, Override 10.
 */
using Noodle;

namespace Internal
{
    internal sealed class RegistrationOrders
    {
        public static int Common = 0;
        public static int Implementation = 5;
        public static int Override = 10;
    }
}
