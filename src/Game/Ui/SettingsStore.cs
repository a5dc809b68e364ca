/*
 * Keeps a single SettingsStore instance that reads and writes two ints under ToggleKey, the toggle
 * and the mode. It also holds shared keys and fonts, which are loaded when the class's static
 * fields are initialized.
 */
using StringTables;
using UnityEngine;

namespace Game.Ui
{
    sealed class SettingsStore
    {
        private SettingsStore() { }

        internal static SettingsStore Instance() => InstanceHolder.Instance;

        internal void SetToggle(int i)
        {
            // Only 0 and 1 are accepted; anything else is logged and nothing is written, so the
            // earlier value stays.
            if (i != 0 && i != 1)
            {
                Logger.LogError(StringTable.GetString226());
                return;
            }
            g.data.obj.SetString(ToggleKey, StringTable.GetString227(), i);
        }

        internal int GetToggle() => g.data.obj.GetInt(ToggleKey, StringTable.GetString227());

        internal void SetMode(int i) => g.data.obj.SetString(ToggleKey, ModeKey, i);

        internal bool IsModeOn()
        {
            // True only for a stored 1; 0, 2 or any other value gives false.
            if (g.data.obj.GetInt(ToggleKey, ModeKey) == 1)
                return true;
            return false;
        }

        internal static string ToggleKey = StringTable.GetString228();
        internal static Font DefaultFont = Resources.Load<Font>(StringTable.GetString34());
        internal static Font SecondaryFont = Resources.Load<Font>(StringTable.GetString35());
        internal static Font FallbackFont = Resources.Load<Font>(StringTable.GetString36());
        internal static string ModeKey = StringTable.GetString229();
        internal static string ObjectKey = StringTable.GetString230();

        /// <summary>
        /// The nested holder's static constructor creates the instance the first time Instance()
        /// reads it, and the runtime runs that constructor once.
        /// </summary>
        private class InstanceHolder
        {
            internal static readonly SettingsStore Instance;

            static InstanceHolder()
            {
                Instance = new SettingsStore();
            }
        }
    }
}
