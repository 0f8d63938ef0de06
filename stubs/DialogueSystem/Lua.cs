// Stand-in for Dialogue System for Unity (Pixel Crushers): its Lua bridge, on the MoonSharp interpreter. Not the real Dialogue System.
using System;
using System.Globalization;
using System.Reflection;
using System.Runtime.ExceptionServices;
using MoonSharp.Interpreter;
using UnityEngine;

namespace PixelCrushers.DialogueSystem
{
	public sealed class Lua
	{
		// The value of a Lua expression.
		public struct Result
		{
			readonly DynValue v;
			public Result(DynValue value) { v = value; }
			public DynValue value => v ?? DynValue.Nil;

			public bool IsNil => value.IsNil();
			public string AsString => value.IsNil() ? string.Empty : value.Type == DataType.Boolean ? (value.Boolean ? "true" : "false") : value.CastToString() ?? string.Empty;
			public float AsFloat => (float)AsDouble;
			public int AsInt => (int)AsDouble;
			public bool AsBool
			{
				get
				{
					switch (value.Type)
					{
						case DataType.Boolean: return value.Boolean;
						case DataType.Number: return value.Number != 0;
						case DataType.String: return string.Equals(value.String, "true", StringComparison.OrdinalIgnoreCase);
						default: return false;
					}
				}
			}
			double AsDouble
			{
				get
				{
					if (value.Type == DataType.Boolean) return value.Boolean ? 1 : 0;
					if (value.Type == DataType.String) return double.TryParse(value.String, NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? d : 0;
					return value.CastToNumber() ?? 0;
				}
			}
			public override string ToString() => AsString;
		}

		public static readonly Result NoResult = new Result(DynValue.Nil);

		static Script environment;
		// The one Lua environment that conversations, conditions and the game's code share.
		public static Script Environment
		{
			get
			{
				if (environment != null) return environment;
				// MoonSharp takes the UnityEngine stand-in for Unity and prints an error while it looks for Unity's
				// script loader (unused here: nothing calls require), so its start-up output is dropped.
				var output = Console.Out;
				Console.SetOut(System.IO.TextWriter.Null);
				try { environment = new Script(CoreModules.Preset_SoftSandbox); }
				finally { Console.SetOut(output); }
				return environment;
			}
		}

		// Makes a C# method callable from Lua; Lua numbers, strings and booleans are converted to its parameter types.
		public static void RegisterFunction(string functionName, object target, MethodInfo method)
		{
			var parameters = method.GetParameters();
			Environment.Globals[functionName] = DynValue.NewCallback((context, args) =>
			{
				var values = new object[parameters.Length];
				for (int i = 0; i < parameters.Length; i++)
					values[i] = ToClr(i < args.Count ? args[i] : DynValue.Nil, parameters[i].ParameterType);
				try { return ToLua(method.Invoke(target, values)); }
				catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
			}, functionName);
		}

		public static void UnregisterFunction(string functionName) => Environment.Globals.Remove(functionName);

		// Runs Lua code. An expression (a condition, a variable) is run as "return <code>" so its value comes back.
		// Errors are logged, as the Dialogue System does, and give a nil result.
		public static Result Run(string luaCode, bool debug = false)
		{
			if (string.IsNullOrWhiteSpace(luaCode)) return NoResult;
			if (debug) Debug.Log("Dialogue System: Lua(" + luaCode + ")");
			try
			{
				DynValue function;
				try { function = Environment.LoadString("return " + luaCode); }
				catch (SyntaxErrorException) { function = Environment.LoadString(luaCode); }
				return new Result(Environment.Call(function).ToScalar());
			}
			catch (Exception e)
			{
				Debug.LogError("Dialogue System: Lua code '" + luaCode + "' threw exception '" + (e is InterpreterException ie ? ie.DecoratedMessage ?? ie.Message : e.ToString()) + "'");
				return NoResult;
			}
		}

		// A condition: empty is true, otherwise Lua truth (anything but nil and false).
		public static bool IsTrue(string luaCondition)
		{
			if (string.IsNullOrWhiteSpace(luaCondition)) return true;
			return Run(luaCondition).value.CastToBool();
		}

		internal static object ToClr(DynValue v, Type type)
		{
			if (type == typeof(string)) return v.IsNil() ? null : v.Type == DataType.Boolean ? (v.Boolean ? "true" : "false") : v.CastToString();
			if (type == typeof(bool)) return v.Type == DataType.String ? string.Equals(v.String, "true", StringComparison.OrdinalIgnoreCase) : v.CastToBool();
			if (type == typeof(int)) return (int)(v.CastToNumber() ?? 0);
			if (type == typeof(float)) return (float)(v.CastToNumber() ?? 0);
			if (type == typeof(double)) return v.CastToNumber() ?? 0;
			if (type == typeof(long)) return (long)(v.CastToNumber() ?? 0);
			return v.ToObject();
		}

		internal static DynValue ToLua(object o)
		{
			switch (o)
			{
				case null: return DynValue.Nil;
				case DynValue d: return d;
				case bool b: return DynValue.NewBoolean(b);
				case string s: return DynValue.NewString(s);
				case Enum e: return DynValue.NewString(e.ToString());
				case IConvertible c: return DynValue.NewNumber(c.ToDouble(CultureInfo.InvariantCulture));
				default: return DynValue.FromObject(Environment, o);
			}
		}
	}
}
