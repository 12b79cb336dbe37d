// Stand-in for the two types of the vendored Lua library that the game's Lua declarations name.
// Nothing in the game runs Lua, so they carry no behaviour.
namespace AluminumLua
{
	public class LuaObject { }

	public class LuaContext { }
}
