/*
 * Declares a stack-style executor: scopes are pushed and popped, Constant and Variable push
 * values, and arithmetic, concatenation, table, Call, Assign and Return operations consume them,
 * with Result giving the outcome.
 */
using System;

namespace AluminumLua.Executors
{	
	public interface IExecutor
	{	
			void PushScope();
		void PushBlockScope();
		void PushFunctionScope(String[] argNames);
		
		LuaContext CurrentScope{get;}
		
		void PopScope();
		
		void Constant(LuaObject value);
		
		void Variable(String identifier);
		
		void Call(int argCount);
		
		void TableCreate(int initCount);
		void TableGet();
		
		void Concatenate();
		
		void Negate();
		void Add();
		void Subtract();
		void Multiply();
		void Divide();
		void PopStack();
		
		void Assign(String identifier, Boolean localScope);
		
		void TableSet();
		void Return();
		
		LuaObject Result();
	}
}
