/// <summary>
/// Holds seven lowercase key strings, from "cmd" and "params" to "room", kept apart from the
/// camel-case keys in KeyParam.
/// </summary>
public class MySFSParams {
    public const string PARAM_CMD = "cmd";
    public const string PARAM_DATA = "params";
    public const string PARAM_SUCCESS = "success";
    public const string PARAM_ERR_MGS = "errorMessage";
    public const string PARAM_REASON = "reason";
    public const string PARAM_USER = "user";
    public const string PARAM_ROOM = "room";
}
