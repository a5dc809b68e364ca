/*
 * Defines three internal levels valued zero to two, so an unset Level defaults to Low.
 */
namespace Game.Ui {
    internal enum Level {
        Low = 0x00,
        Medium = 0x01,
        High = 0x02
    }
}
