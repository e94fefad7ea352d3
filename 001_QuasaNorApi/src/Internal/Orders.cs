/*
 * Holds named integer priorities for registrations and startup tasks, where a larger number
 * presumably means later in the order.
 */
namespace Internal
{
    internal sealed class RegistrationOrders
    {
        /// <summary>
        /// Fields are public static and not readonly, so any code in the assembly can reassign them
        /// and change the order for every later reader.
        /// </summary>
        public static int Common = 0;
        public static int Implementation = 5;
        public static int Override = 10;
    }

    internal sealed class StartupTaskOrders
    {
        /// <summary>
        /// Early is negative, so it sorts before Common at 0.
        /// </summary>
        public static int Early = -10;
        public static int Common = 0;
        public static int Implementation = 5;
        public static int Late = 10;
    }
}
