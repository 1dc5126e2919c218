// Stand-in for the engine's side of its native model support library (can't be had here): when the engine finds
// ModelSupport2.dll it gives the library (the C stand-in, libModelSupport2.so) the calls it makes on property objects,
// which come and go as COM pointers. Lookups are the engine's lookup strings; values go as text.
using System;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace NationalInstruments.TestStand.Interop.API
{
	internal static class ModelSupportBridge
	{
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)] delegate IntPtr ReadFileCall([MarshalAs(UnmanagedType.LPStr)] string path, [MarshalAs(UnmanagedType.LPStr)] string lookup);
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)] delegate int WriteFileCall([MarshalAs(UnmanagedType.LPStr)] string path, [MarshalAs(UnmanagedType.LPStr)] string lookup, IntPtr obj);
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)] delegate IntPtr GetObjCall(IntPtr obj, [MarshalAs(UnmanagedType.LPStr)] string lookup);
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)] delegate int SetObjCall(IntPtr obj, [MarshalAs(UnmanagedType.LPStr)] string lookup, IntPtr value);
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)] delegate IntPtr NewObjCall(int asArray, [MarshalAs(UnmanagedType.LPStr)] string typeName);
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)] delegate int GetValCall(IntPtr obj, [MarshalAs(UnmanagedType.LPStr)] string lookup, IntPtr text, int size);
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)] delegate int SetValCall(IntPtr obj, [MarshalAs(UnmanagedType.LPStr)] string lookup, int kind, [MarshalAs(UnmanagedType.LPStr)] string text);
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)] delegate int CountCall(IntPtr obj);
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)] delegate int SubNameCall(IntPtr obj, int index, IntPtr name, int size);
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)] delegate int InsertElementCall(IntPtr array, int index);
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)] delegate int TypeInfoCall(IntPtr obj, IntPtr name, IntPtr version, int size);
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)] delegate int LastErrorCall(IntPtr text, int size);

		[StructLayout(LayoutKind.Sequential)]
		struct EngineCalls
		{
			public ReadFileCall ReadFile;
			public WriteFileCall WriteFile;
			public GetObjCall GetObj;
			public SetObjCall SetObj;
			public NewObjCall NewObj;
			public GetValCall GetVal;
			public SetValCall SetVal;
			public CountCall Count;
			public SubNameCall SubName;
			public InsertElementCall InsertElement;
			public TypeInfoCall TypeInfo;
			public LastErrorCall LastError;
		}

		[DllImport("ModelSupport2.dll")]
		static extern void RegisterEngineCallbacks(ref EngineCalls calls);

		static EngineCalls calls;
		static Engine engine;
		static string lastError = "";
		const int InsertIfMissing = (int)PropertyOptions.PropOption_InsertIfMissing;

		internal static void Register(Engine owner)
		{
			if (engine != null)
				return;
			engine = owner;
			calls = new EngineCalls
			{
				ReadFile = (path, lookup) => Do(() =>
				{
					if (!File.Exists(path))
						return IntPtr.Zero;
					bool read;
					PropertyObject data = engine.ReadPropertyObjectFile(path, out read, TypeConflictHandlerTypes.ConflictHandler_Prompt, 0).Data;
					return data.Exists(lookup, 0) ? Out(data.GetPropertyObject(lookup, 0)) : IntPtr.Zero;
				}, IntPtr.Zero),
				WriteFile = (path, lookup, obj) => Do(() =>
				{
					Directory.CreateDirectory(Path.GetDirectoryName(path));
					PropertyObjectFile file = engine.NewPropertyObjectFile(PropertyObjectFileTypes.PropertyObjectFileType_Properties);
					file.Path = path;
					file.Data.SetPropertyObject(lookup, InsertIfMissing, In(obj));
					file.WriteFile(WriteFileFormat.CurrentVersion);
					return 0;
				}, -1),
				GetObj = (obj, lookup) => Do(() => In(obj).Exists(lookup, 0) ? Out(In(obj).GetPropertyObject(lookup, 0)) : IntPtr.Zero, IntPtr.Zero),
				SetObj = (obj, lookup, value) => Do(() =>
				{
					In(obj).SetPropertyObject(lookup, InsertIfMissing, In(value));
					return 0;
				}, -1),
				NewObj = (asArray, typeName) => Do(() => Out(engine.NewPropertyObject(PropertyValueTypes.PropValType_Container, asArray != 0,
					engine.GetTypeDefinition(typeName) != null ? typeName : "", 0)), IntPtr.Zero),
				GetVal = (obj, lookup, text, size) => Do(() =>
				{
					PropertyObject po = In(obj);
					if (!po.Exists(lookup, 0))
						return 0;
					PropertyObject value = po.GetPropertyObject(lookup, 0);
					switch (value.Type.ValueType)
					{
						case PropertyValueTypes.PropValType_String:
							Put(text, size, value.GetValString("", 0));
							return 1;
						case PropertyValueTypes.PropValType_Number:
							Put(text, size, value.GetValNumber("", 0).ToString("R", CultureInfo.InvariantCulture));
							return 2;
						case PropertyValueTypes.PropValType_Boolean:
							Put(text, size, value.GetValBoolean("", 0) ? "True" : "False");
							return 3;
						case PropertyValueTypes.PropValType_Container:
							return 4;
						default:
							return 5;
					}
				}, -1),
				SetVal = (obj, lookup, kind, text) => Do(() =>
				{
					PropertyObject po = In(obj);
					if (kind == 1)
						po.SetValString(lookup, InsertIfMissing, text);
					else if (kind == 2)
						po.SetValNumber(lookup, InsertIfMissing, double.Parse(text, CultureInfo.InvariantCulture));
					else
						po.SetValBoolean(lookup, InsertIfMissing, text == "True");
					return 0;
				}, -1),
				Count = obj => Do(() => In(obj).Type.ValueType == PropertyValueTypes.PropValType_Array ? In(obj).GetNumElements() : In(obj).GetNumSubProperties(""), 0),
				SubName = (obj, index, name, size) => Do(() =>
				{
					if (index >= In(obj).GetNumSubProperties(""))
						return 0;
					Put(name, size, In(obj).GetNthSubPropertyName("", index, 0));
					return 1;
				}, 0),
				InsertElement = (array, index) => Do(() =>
				{
					In(array).InsertElements(index, 1, 0);
					return 0;
				}, -1),
				TypeInfo = (obj, name, version, size) => Do(() =>
				{
					string typeName = In(obj).Type.TypeName;
					Put(name, size, typeName);
					Put(version, size, string.IsNullOrEmpty(typeName) ? "" : In(obj).GetTypeDefinition("", 0).TypeVersion);
					return 0;
				}, -1),
				LastError = (text, size) =>
				{
					Put(text, size, lastError);
					return 0;
				},
			};
			try
			{
				RegisterEngineCallbacks(ref calls);
			}
			catch (Exception e) when (e is DllNotFoundException || e is EntryPointNotFoundException)
			{
				engine = null;
			}
		}

		// No exception may cross into native code: a failed call answers fallback and keeps its message.
		static T Do<T>(Func<T> call, T fallback)
		{
			try
			{
				return call();
			}
			catch (Exception e)
			{
				lastError = e.Message;
				return fallback;
			}
		}

		static PropertyObject In(IntPtr obj)
		{
			return (PropertyObject)Marshal.GetObjectForIUnknown(obj);
		}

		static IntPtr Out(PropertyObject obj)
		{
			return Marshal.GetIUnknownForObject(obj);
		}

		static void Put(IntPtr buffer, int size, string text)
		{
			byte[] bytes = Encoding.UTF8.GetBytes(text ?? "");
			int length = Math.Min(bytes.Length, size - 1);
			Marshal.Copy(bytes, 0, buffer, length);
			Marshal.WriteByte(buffer, length, 0);
		}
	}
}
