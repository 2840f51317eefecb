/*
 * Status codes for diagnostic results, hash and file-version checks, authorization and flag
 * overrides. In every enum except DIAG_FlagOverride, the negative members are the failing or
 * not-applicable outcomes. An unset field holds 0, which DIAG_ResultType leaves unnamed.
 */
namespace SMART.WiSDoM.BI.Model
{
    public enum DIAG_ResultType
    {
        OK = 1,
        HAS_UPDATE = 2,
        NEEDS_REFRESH = 3,
        ERROR = -1,
        NOT_AUTHORIZED = -2,
        NOT_ACTIVE = -3,
        UNKNOWN = -99
    }

    public enum DIAG_HashComparison
    {
        SAME = 1,
        NOT_EQUAL = 0,
        NOT_APPLICABLE = -1
    }

    public enum DIAG_FileVersion
    {
        FileVersionNotApplicable = -2,
        FileVersionNoHashMatch = -1,
        FileVersionOutDated = 0,
        SameFileVersion = 1
    }

    public enum DIAG_Authorization
    {
        NotActive = -1,
        NotAuthorized = 0,
        Authorized = 1
    }

    public enum DIAG_FlagOverride
    {
        ON = 1,
        OFF = 0
    }
}
