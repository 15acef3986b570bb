/*
 * Calibration steps; the example parses one by name from its second argument.
 */
namespace Common.SmartSetting.Enum
{
    /// <summary>
    /// 智能设置的校正步骤
    /// </summary>
    public enum AutoSetStepType
    {
        None,
        WHITE_BAL,
        REC_709,
        VID_SHARP,
        UNI_CHECK,
        CONSIST_ADJUST
    }
}
