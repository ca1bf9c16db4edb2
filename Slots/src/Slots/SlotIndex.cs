/*
 * Defines integer slot positions 0 through 20 as compile-time constants, so callers can name a
 * slot where an index is expected.
 */
using System.Runtime.CompilerServices;

namespace Slots
{
    class SlotIndex
    {
        #region Constants

        public const int Slot0 = 0;
        public const int Slot1 = 1;
        public const int Slot2 = 2;
        public const int Slot3 = 3;
        public const int Slot4 = 4;
        public const int Slot5 = 5;
        public const int Slot6 = 6;
        public const int Slot7 = 7;
        public const int Slot8 = 8;
        public const int Slot9 = 9;
        /// <summary>
        /// AltSlot1 equals Slot1, and AltSlot20 equals Slot20, so either name selects the same slot
        /// and compares equal.
        /// </summary>
        public const int AltSlot1 = 1;
        public const int Slot11 = 11;
        public const int Slot12 = 12;
        public const int Slot13 = 13;
        public const int Slot14 = 14;
        public const int Slot15 = 15;
        public const int Slot16 = 16;
        public const int Slot17 = 17;
        public const int Slot18 = 18;
        public const int Slot19 = 19;
        public const int Slot20 = 20;
        public const int AltSlot20 = 20;
        #endregion
    }
}
