/*
 * Kinds of parameterized task; the only member, a validator firmware update, is zero.
 */
namespace Core.Control.ParametrizedTasks {
    public enum ParametrizedTask {
        ValidatorFirmwareUpdate
    }
}
