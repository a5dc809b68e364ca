/*
 * Defines two internal states with Off as zero, so an unset Switch defaults to Off.
 */
namespace Game.Ui {
    internal enum Switch {
        Off = 0x00,
        On = 0x01
    }
}
