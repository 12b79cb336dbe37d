/*
 * Lua-callable delegate: takes an argument array, returns one LuaObject.
 */
namespace AluminumLua
{
    public delegate LuaObject LuaFunction(LuaObject[] args);
}
