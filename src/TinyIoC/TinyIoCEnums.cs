/*
 * Options steering the container on duplicate registrations, failed named resolution and
 * unregistered types.
 */
namespace TinyIoC
{
    public enum DuplicateImplementationActions
    {
        /// <summary>
        /// In each enum here the zero member is not Fail, so default values never fail.
        /// </summary>
        RegisterSingle = 0,
        RegisterMultiple = 1,
        Fail = 2
    }

    public enum NamedResolutionFailureActions
    {
        AttemptUnnamedResolution = 0,
        Fail = 1
    }

    public enum UnregisteredResolutionActions
    {
        AttemptResolve = 0,
        Fail = 1,
        GenericsOnly = 2
    }
}
