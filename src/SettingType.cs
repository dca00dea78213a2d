/*
 * Which setting a ToggleUI_script toggle switches.
 */
public enum SettingType
{
    Auto,
    Sound,
    BGM,
    GFX
}
