using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The engine's part: builds the scene, runs the frame loop and hands the player's commands to the
/// game, one a line:
///   &lt;object or class&gt; &lt;member&gt; [args...]   call a method, or print / set a field or property
///   wait &lt;seconds&gt;                          run frames for that much game time
///   press &lt;object&gt;                          the player's tap on the object's UI Button
///   &lt;name&gt; = &lt;command&gt;                     keeps the result; $&lt;name&gt; then stands for it
/// An object is named by its name, or &lt;name&gt;#&lt;N&gt; for the N-th of that name.
/// At the end of input the application pauses, as a phone does when the game leaves the screen.
/// </summary>
public static class Program {
	public const float FRAME = 1f / 30f;
	private static readonly Dictionary<Type, object> made = new Dictionary<Type, object>();
	private static readonly Dictionary<string, object> kept = new Dictionary<string, object>();
	private static readonly object OK = new object();

	public static void Main(string[] args) {
		SceneBuilder.Build();
		EngineLoop.Step(FRAME);
		string line;
		while ((line = Console.ReadLine()) != null) {
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;
			Console.WriteLine(Answer(line));
		}
		EngineLoop.ApplicationPause(true);
	}

	/// <summary>What one command prints: its result, or one ERROR line.</summary>
	public static string Answer(string pLine) {
		try {
			return Run(pLine);
		} catch (Exception e) {
			Exception inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
			return "ERROR: " + inner.GetType().Name + ": " + inner.Message;
		}
	}

	/// <summary>Runs one command and gives what it prints.</summary>
	public static string Run(string pLine) {
		List<string> words = Regex.Matches(pLine, "\"([^\"]*)\"|(\\S+)").Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value).ToList();
		if (words[0] == "wait") {
			Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
			return "waited " + words[1] + " s";
		}
		if (words[0] == "press" && words.Count == 2) {
			Button button = SceneObject(words[1]).GetComponent<Button>();
			if (button == null) throw new ArgumentException(words[1] + " has no Button");
			if (!button.interactable || !button.gameObject.activeInHierarchy) throw new ArgumentException(words[1] + " can't be pressed now");
			button.onClick.Invoke();
			EngineLoop.Step(0f);
			return "pressed " + words[1];
		}
		string keep = null;
		if (words.Count > 2 && words[1] == "=") {
			keep = words[0];
			words = words.Skip(2).ToList();
		}
		if (words.Count < 2) throw new ArgumentException("usage: [<name> =] <object or class> <member> [args...] | wait <seconds> | press <object>");
		object target;
		Type type;
		Resolve(words[0], out target, out type);
		object result = Invoke(target, type, words[1], words.Skip(2).ToArray());
		EngineLoop.Step(0f);
		if (keep != null) kept[keep] = result == OK ? null : result;
		return result == OK ? "ok" : result is IEnumerator ? words[1] + " started" : Show(result);
	}

	/// <summary>A scene object by its name, or &lt;name&gt;#&lt;N&gt; for the N-th of that name (N from 1).</summary>
	private static GameObject SceneObject(string pName) {
		int hash = pName.LastIndexOf('#');
		GameObject found = hash > 0 ? EngineLoop.Find(pName.Substring(0, hash), int.Parse(pName.Substring(hash + 1)) - 1) : EngineLoop.Find(pName);
		if (found == null) throw new ArgumentException("no object named " + pName);
		return found;
	}

	private static object Kept(string pName) {
		object value;
		if (!kept.TryGetValue(pName.Substring(1), out value)) throw new ArgumentException("no value named " + pName);
		return value;
	}

	public static void Wait(float pSeconds) {
		for (float t = 0; t < pSeconds - 1e-4f; t += FRAME) {
			EngineLoop.Step(FRAME);
		}
	}

	private static void Resolve(string pName, out object pTarget, out Type pType) {
		if (pName.StartsWith("$")) {
			pTarget = Kept(pName);
			if (pTarget == null) throw new ArgumentException(pName + " is null");
			pType = pTarget.GetType();
			return;
		}
		GameObject found = pName.Contains('#') ? SceneObject(pName) : EngineLoop.Find(pName);
		if (found != null) {
			pTarget = found;
			pType = null;
			return;
		}
		pType = TypeNamed(pName);
		if (pType == null) throw new ArgumentException("no object or class named " + pName);
		pTarget = null;
	}

	private static Type TypeNamed(string pName) {
		return typeof(GameManager).Assembly.GetType(pName)
			?? AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetTypes().FirstOrDefault(t => t.Name == pName && t.IsPublic)).FirstOrDefault(t => t != null);
	}

	private static object Instance(Type pType) {
		MethodInfo get = pType.GetMethod("GetInstance", BindingFlags.Static | BindingFlags.Public, null, Type.EmptyTypes, null);
		if (get != null) return get.Invoke(null, null);
		PropertyInfo getProperty = pType.GetProperty("GetInstance", BindingFlags.Static | BindingFlags.Public);
		if (getProperty != null) return getProperty.GetValue(null);
		if (typeof(Component).IsAssignableFrom(pType)) {
			Component c = EngineLoop.Find(pType);
			if (c != null) return c;
			return new GameObject(pType.Name).AddComponent(pType);
		}
		if (!made.ContainsKey(pType)) made[pType] = Activator.CreateInstance(pType);
		return made[pType];
	}

	private static BindingFlags Flags(Type pType, bool pStatic) {
		BindingFlags flags = BindingFlags.Public | (pStatic ? BindingFlags.Static : BindingFlags.Instance);
		// The game's own members may be internal; the stand-ins' are reached only when public.
		if (pType.Assembly == typeof(GameManager).Assembly) flags |= BindingFlags.NonPublic;
		return flags;
	}

	private static object Invoke(object pTarget, Type pType, string pMember, string[] pArgs) {
		// Member<Type> names the type argument of a generic method.
		Match generic = Regex.Match(pMember, "^(\\w+)<([\\w,]+)>$");
		Type[] typeArgs = generic.Success ? generic.Groups[2].Value.Split(',').Select(n => TypeNamed(n) ?? throw new ArgumentException("no class named " + n)).ToArray() : null;
		string name = generic.Success ? generic.Groups[1].Value : pMember;
		if (pTarget is GameObject && typeof(GameObject).GetMember(name).Length == 0) {
			foreach (Component c in ((GameObject)pTarget).GetComponents<Component>()) {
				if (c.GetType().GetMember(name, Flags(c.GetType(), false)).Length > 0) return Invoke(c, c.GetType(), pMember, pArgs);
			}
			throw new ArgumentException(((GameObject)pTarget).name + " has no " + pMember);
		}
		if (pTarget == null && pType.GetMember(name, Flags(pType, true)).Length == 0) {
			return Invoke(Instance(pType), pType, pMember, pArgs);
		}
		Type type = pTarget == null ? pType : pTarget.GetType();
		BindingFlags flags = Flags(type, pTarget == null);
		foreach (MethodInfo found in type.GetMethods(flags).Where(m => m.Name == name)) {
			MethodInfo method = found.IsGenericMethodDefinition ? MakeGeneric(found, typeArgs, pArgs) : found;
			if (method == null) continue;
			ParameterInfo[] parameters = method.GetParameters();
			if (pArgs.Length > parameters.Length || pArgs.Length < parameters.Count(p => !p.IsOptional && !typeof(Delegate).IsAssignableFrom(p.ParameterType))) continue;
			object[] values = parameters.Select((p, i) => i < pArgs.Length ? Convert(pArgs[i], p.ParameterType)
				: typeof(Delegate).IsAssignableFrom(p.ParameterType) ? Printer(p.ParameterType, pMember) : p.DefaultValue).ToArray();
			object result = method.Invoke(pTarget, values);
			if (result is IEnumerator) EngineLoop.StartCoroutine((IEnumerator)result);
			return method.ReturnType == typeof(void) ? OK : result;
		}
		PropertyInfo property = type.GetProperty(pMember, flags);
		FieldInfo field = type.GetField(pMember, flags);
		if (property == null && field == null) throw new ArgumentException(type.Name + " has no " + pMember + " taking " + pArgs.Length + " arguments");
		Type valueType = property != null ? property.PropertyType : field.FieldType;
		if (pArgs.Length > 0) {
			object value = Convert(pArgs[0], valueType);
			if (property != null) property.SetValue(pTarget, value); else field.SetValue(pTarget, value);
		}
		return property != null ? property.GetValue(pTarget) : field.GetValue(pTarget);
	}

	/// <summary>
	/// The generic method for the named type arguments, else for the types of the arguments that
	/// its type parameters stand for; null when they can't be told.
	/// </summary>
	private static MethodInfo MakeGeneric(MethodInfo pMethod, Type[] pTypeArgs, string[] pArgs) {
		ParameterInfo[] parameters = pMethod.GetParameters();
		Type[] types = pTypeArgs ?? pMethod.GetGenericArguments().Select(g => {
			int i = Array.FindIndex(parameters, p => p.ParameterType == g);
			if (i < 0 || i >= pArgs.Length) return null;
			object value = Convert(pArgs[i], typeof(object));
			return value == null ? null : value.GetType();
		}).ToArray();
		return types.Length == pMethod.GetGenericArguments().Length && types.All(t => t != null) ? pMethod.MakeGenericMethod(types) : null;
	}

	/// <summary>
	/// An argument: a kept $value, a scene object (or its component of the parameter's type) by
	/// name, or text parsed to the parameter's type.
	/// </summary>
	private static object Convert(string pArg, Type pType) {
		if (pArg == "null") return null;
		object value = pArg.StartsWith("$") ? Kept(pArg) : null;
		if (value == null && typeof(UnityEngine.Object).IsAssignableFrom(pType)) value = SceneObject(pArg);
		if (value is GameObject && typeof(Component).IsAssignableFrom(pType)) {
			value = ((GameObject)value).GetComponents<Component>().FirstOrDefault(pType.IsInstanceOfType) ?? throw new ArgumentException(pArg + " has no " + pType.Name);
		}
		if (value != null || pArg.StartsWith("$")) return value;
		Type type = Nullable.GetUnderlyingType(pType) ?? pType;
		if (type.IsEnum) return Enum.Parse(type, pArg, true);
		if (type == typeof(string)) return pArg;
		return System.Convert.ChangeType(pArg, type, CultureInfo.InvariantCulture);
	}

	/// <summary>A callback that prints what it is called with.</summary>
	private static Delegate Printer(Type pDelegate, string pMember) {
		Type[] args = pDelegate.GetMethod("Invoke").GetParameters().Select(p => p.ParameterType).ToArray();
		System.Linq.Expressions.ParameterExpression[] parameters = args.Select(System.Linq.Expressions.Expression.Parameter).ToArray();
		MethodInfo print = typeof(Program).GetMethod(nameof(PrintCallback), BindingFlags.Static | BindingFlags.NonPublic);
		System.Linq.Expressions.Expression body = System.Linq.Expressions.Expression.Call(print, System.Linq.Expressions.Expression.Constant(pMember),
			System.Linq.Expressions.Expression.NewArrayInit(typeof(object), parameters.Select(p => System.Linq.Expressions.Expression.Convert(p, typeof(object)))));
		return System.Linq.Expressions.Expression.Lambda(pDelegate, body, parameters).Compile();
	}

	private static void PrintCallback(string pMember, object[] pArgs) {
		Console.WriteLine(pMember + " answered " + string.Join(", ", pArgs.Select(Show)));
	}

	/// <summary>A value as the save writes it (JSON); engine objects by name.</summary>
	public static string Show(object pValue) {
		if (pValue == null) return "null";
		if (pValue is string || pValue.GetType().IsPrimitive || pValue is Enum || pValue is UnityEngine.Object) return pValue.ToString();
		try {
			return JsonConvert.SerializeObject(pValue, new JsonSerializerSettings {
				ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
				Converters = { new Newtonsoft.Json.Converters.StringEnumConverter(), new EngineObjectConverter() }
			});
		} catch (Exception) {
			return pValue.ToString();
		}
	}

	private class EngineObjectConverter : JsonConverter {
		public override bool CanConvert(Type pType) { return typeof(UnityEngine.Object).IsAssignableFrom(pType); }
		public override void WriteJson(JsonWriter pWriter, object pValue, JsonSerializer pSerializer) { pWriter.WriteValue(pValue == null ? null : pValue.ToString()); }
		public override object ReadJson(JsonReader pReader, Type pType, object pExisting, JsonSerializer pSerializer) { throw new NotSupportedException(); }
	}
}
