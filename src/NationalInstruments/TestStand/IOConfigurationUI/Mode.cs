/*
 * Three ways of working: create and apply, apply only, or create a session.
 */
namespace NationalInstruments.TestStand.IOConfigurationUI
{
    public enum Mode
    {
        CreateAndApplyConfiguration,
        ApplyConfiguration,
        CreateSession,
    }
}
