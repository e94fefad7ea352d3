/*
 * Describes one hardware key event: the key or character, and whether it was double-pressed or
 * held.
 */
namespace QuasaNor.Api.Requests.Evo
{
    public class KeyPressedRequest
    {
        public bool WasDoublePressed { get; set; }

        public bool WasPressedAndHeld { get; set; }

        public KeyTypeEnum? KeyType { get; set; }

        public string Character { get; set; }

        /// <summary>
        /// Each key has an explicit number, so reordering the members does not change the value
        /// each key stands for.
        /// </summary>
        public enum KeyTypeEnum
        {
            StillCapture = 0,
            Record = 1,
            Toolbar = 2,
            Home = 3,
            Left = 4,
            Right = 5,
            Up = 6,
            Down = 7,
            Enter = 8,
            Power = 9
        }
    }
}
