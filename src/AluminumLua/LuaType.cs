/*
 * Eight Lua value types numbered nil = 0 through table = 7.
 */
namespace AluminumLua
{
    public enum LuaType
    {
        nil,
        boolean,
        number,
        @string,
        userdata,
        function,
        thread,
        table
    }
}
