// Stand-in for the engine's module adapters API (can't be had here): calls, parameters and their collections, kept on the step's property tree.
using System;
using System.Linq;
using NationalInstruments.TestStand.Interop.API;

namespace NationalInstruments.TestStand.Interop.AdapterAPI
{
	// What every adapter's parameter has: a name, a value expression or the default value, and (for arrays) elements.
	internal abstract class ParamNode : Node, PropertyObject
	{
		protected ParamNode(PropertyObject po) : base(po)
		{
			AddMissingFields();
		}

		// The parameter's type: a parameter of the same adapter on an empty container, whose values are the defaults.
		TypeDefinition PropertyObject.GetTypeDefinition(string lookupString, OptionsValue options)
		{
			return string.IsNullOrEmpty(lookupString) ? (TypeDefinition)View(new PropObj(PropertyValueTypes.PropValType_Container), GetType()) : Po.GetTypeDefinition(lookupString, options);
		}

		public string ParameterName { get { return G(Po.Name); } set { P(value); } }
		public string ValueExpr { get { return G(""); } set { P(value); } }
		public string DefaultValue { get { return G(""); } set { P(value); } }
		public bool UseDefaultValue { get { return G<bool>(); } set { P(value); } }
		public string TypeDisplayString { get { return G(""); } }
		public string Description { get { return G(""); } }
		public int ArrayDimensions { get { return G<int>(); } set { P(value); } }
		public bool PassAsBinaryString { get { return G<bool>(); } set { P(value); } }
		public bool IsOptional { get { return G<bool>(); } }

		public bool PartiallySpecified
		{
			get { return ElementList.Count > 0 && ElementList.Cast<ParamNode>().Any(e => !e.Specified); }
		}

		bool Specified
		{
			get { return UseDefaultValue || IsOptional || ValueExpr.Trim().Length > 0 || (ElementList.Count > 0 && !PartiallySpecified); }
		}

		public EvaluationTypes ValidEvaluationTypes
		{
			get { return EvalTypes.For(TypeDisplayString); }
		}

		internal Items ElementList
		{
			get { return new Items(Po, this is DotNetParam ? "MultiElement" : "Elements", e => View(e, GetType())); }
		}

		protected PropertyObject Prototype
		{
			get { return Po.Exists("ArrayElementPrototype", 0) ? Po.GetPropertyObject("ArrayElementPrototype", 0) : null; }
		}

		public bool IsParameterMappingValid(out string reasonNotValid)
		{
			reasonNotValid = Specified ? "" : "No value is specified for the parameter '" + ParameterName + "'.";
			return Specified;
		}

		public bool IsParameterMappingInvalid(out string description)
		{
			return !IsParameterMappingValid(out description);
		}

		public PropertyObject[] GetEnumValues()
		{
			return new Items(Po, "EnumValues", p => p).Cast<PropertyObject>().ToArray();
		}

		public string GetArrayIndex(int index, int options = 0)
		{
			return "[" + index + "]";
		}

		public string IndexString
		{
			get { return Po.IsArrayElement() ? "[" + Po.Parent.GetSubPropertyIndex("", 0, Po.Name) + "]" : ""; }
		}

		public string GetArrayElementIndex
		{
			get { return IndexString; }
		}

		// Arrays are kept as lists of element lists: the size of dimension d is the element count d levels down.
		public int GetDefaultArrayDimensionSize(int dimension)
		{
			Items elements = ElementList;
			return dimension <= 0 ? elements.Count : elements.Count == 0 ? 0 : ((ParamNode)elements.Item(0)).GetDefaultArrayDimensionSize(dimension - 1);
		}

		public bool CreateDefaultArrayElements()
		{
			int size = G<int>(0, "DefaultArraySize"), added = 0;
			for (Items elements = ElementList; elements.Count < size; added++)
				elements.InsertCopy(elements.Count, Prototype);
			return added > 0;
		}

		public bool DeleteArrayElements()
		{
			Items elements = ElementList;
			bool any = elements.Count > 0;
			elements.Clear();
			return any;
		}

		public void DeleteArrayElement(int index)
		{
			ElementList.Delete(index);
		}

		public void InsertArrayElement(int index)
		{
			ElementList.InsertCopy(index, Prototype);
		}

		// Data types, cluster mappings and expressions are the engine's evaluator's work, which has no stand-in here.
		public bool DisplayCreateCustomDataTypeDialog(SequenceContext sequenceContext)
		{
			// In this stub no dialog is shown and nothing is created, so the result is always
			// false; in TestStand this method opens a dialog for creating a custom data type for
			// the parameter and reports whether one was made.
			return false;
		}

		public bool ExprClusterTypeMismatch(SequenceContext sequenceContext)
		{
			// No mismatch is ever reported here, whatever the value expression holds; in TestStand
			// this checks whether the expression's type fits the cluster parameter.
			return false;
		}

		public bool UpdateClusterMapping(SequenceContext sequenceContext)
		{
			return false;
		}
	}

	internal sealed class LVParam : ParamNode, LabVIEWParameter
	{
		LVParam(PropertyObject po) : base(po)
		{
		}

		static readonly string[] fields = { "ValueExpr", "ArgVal", "TypeDisplayString", "DisplayType", "UseDefaultValue", "UseDefaultValues", "PassAsBinaryString", "StrPass", "Direction", "Direction", "WireRequirement", "WireRequirement", "", "ArgDisplayVal", "", "PartiallySpecified", "", "Caption", "", "Label", "", "NumType", "", "ClusterType", "", "ReferenceType" };

		protected override string[] Fields
		{
			get { return fields; }
		}

		public LabVIEWParameterCategories Category { get { return G<LabVIEWParameterCategories>(); } }
		public LabVIEWParameterTypes Type { get { return G<LabVIEWParameterTypes>(); } }
		public LabVIEWParameterDirections Direction { get { return G<LabVIEWParameterDirections>(); } }
		public LabVIEWParameterWireRequirements WireRequirement { get { return G<LabVIEWParameterWireRequirements>(); } }
		public string ParameterCaption { get { return ParameterName; } }
		public string ElementCaption { get { return ParameterName; } }
		public bool IsNodeUsingDefault { get { return UseDefaultValue; } }
		public PropertyObject[] EnumValues { get { return GetEnumValues(); } }
		public LabVIEWParameterElements Elements { get { return ElementList; } }
		public LabVIEWParameterElement ArrayElementPrototype { get { return View<LVParam>(Prototype); } }
		public LabVIEWParameterElement ComplexRealPartElement { get { return Part("Real"); } }
		public LabVIEWParameterElement ComplexImaginaryPartElement { get { return Part("Imaginary"); } }

		LVParam Part(string name)
		{
			return Type == LabVIEWParameterTypes.LabVIEWDTCOMPLEXCLUSTER ? View<LVParam>(Store.Container(Po, name)) : null;
		}
	}

	internal sealed class NXGParam : ParamNode, LabVIEWNXGParameter
	{
		NXGParam(PropertyObject po) : base(po)
		{
		}

		static readonly string[] fields = { "ValueExpr", "ArgumentValue", "UseDefaultValue", "UseDefaultValues", "PassAsBinaryString", "StringPassing", "Type", "Type", "", "ArrayType", "", "DisplayType", "", "ArgumentDisplayValue" };

		protected override string[] Fields
		{
			get { return fields; }
		}

		public LabVIEWNXGParameterCategories Category { get { return G<LabVIEWNXGParameterCategories>(); } }
		public LabVIEWNXGParameterTypes Type { get { return G<LabVIEWNXGParameterTypes>(); } }
		public LabVIEWNXGParameterDirections Direction { get { return G<LabVIEWNXGParameterDirections>(); } }
		public LabVIEWNXGParameterWireRequirements WireRequirement { get { return G<LabVIEWNXGParameterWireRequirements>(); } }
		public bool NodeUsesDefaultValue { get { return UseDefaultValue; } }
		public LabVIEWNXGParameters Elements { get { return ElementList; } }
		public LabVIEWNXGParameter ArrayElementPrototype { get { return View<NXGParam>(Prototype); } }

		public string GetArrayIndex(int index)
		{
			return GetArrayIndex(index, 0);
		}
	}

	internal sealed class DotNetParam : ParamNode, DotNetParameter
	{
		// The editor reads a .NET parameter's elements (of a struct, class or array) at MultiElement, present even when empty.
		DotNetParam(PropertyObject po) : base(po)
		{
			Store.Container(po, "MultiElement", true);
			Store.Results(po, "AdditionalResults", "Input", "Output");
		}

		static readonly string[] fields = { "ParameterName", "Name", "ValueExpr", "ArgVal", "TypeDisplayString", "TypeName", "DisposeObject", "CallDispose", "Type", "Type", "UseDefaultValue", "IsOptional", "", "ArgDisplayVal" };

		protected override string[] Fields
		{
			get { return fields; }
		}

		public DotNetParameterTypes Type { get { return G<DotNetParameterTypes>(); } }
		public string DisplayType { get { return TypeDisplayString; } }
		public int Direction { get { return G<int>(); } }
		public int Flags { get { return G<int>(); } }
		public string HelpString { get { return G(""); } }
		public bool ValueExprIsIgnored { get { return Type == DotNetParameterTypes.kDotNetValueStruct && Elements.Count > 0; } }
		public bool ValueExprIsOptional { get { return (Flags & (int)DotNetParameterFlags.kDotNetParameterHasDefaultValue) != 0 || (Direction & DotNetParameterDirection.OutReturn) != 0; } }
		public bool DisposeObject { get { return G<bool>(); } set { P(value); } }
		public string ArrayDimensionsEx { get { return ArrayDimensions > 0 ? "[" + new string(',', ArrayDimensions - 1) + "]" : ""; } }
		public DotNetParameters Elements { get { return ElementList; } }
	}

	// A C function parameter (DLL and C adapters share it).
	internal sealed class CParam : ParamNode, CommonCParameter, CVIParameter, DllParameter
	{
		CParam(PropertyObject po) : base(po)
		{
		}

		static readonly string[] fields = { "ParameterName", "Name", "ValueExpr", "ArgVal", "Category", "Type", "Type", "NumType", "Pass", "NumPass", "PassArrayElementBy", "ElemPass", "ResultAction", "ResultAct", "StringBufferSizeExpr", "StrSize", "ImaginaryPartValueExpr", "ArgValImag", "ArrayDimensions", "ArrayDimensionsSize", "StructType", "StructType", "Flags", "Flags", "", "ArgDisplayVal", "", "ObjType", "", "StrPass" };

		protected override string[] Fields
		{
			get { return fields; }
		}

		public CommonCParameter AsCommonCParameter()
		{
			return this;
		}

		CVIParameterCategories CVIParameter.Category { get { return G<CVIParameterCategories>(0, "Category"); } set { P(value, "Category"); } }
		DllParameterCategories DllParameter.Category { get { return G<DllParameterCategories>(0, "Category"); } set { P(value, "Category"); } }
		public CommonCParameterTypes Type { get { return G<CommonCParameterTypes>(); } set { P(value); } }
		public CommonCParameterPassOptions Pass { get { return G<CommonCParameterPassOptions>(); } set { P(value); } }
		public CommonCParameterPassOptions PassArrayElementBy { get { return G<CommonCParameterPassOptions>(); } set { P(value); } }
		public CommonCParameterResultActions ResultAction { get { return G<CommonCParameterResultActions>(); } set { P(value); } }
		public CommonCParameterUnknownInfoFlags UnknownInfo { get { return G<CommonCParameterUnknownInfoFlags>(); } set { P(value); } }
		public string StringBufferSizeExpr { get { return G(""); } set { P(value); } }
		public string StructType { get { return G(""); } set { P(value); } }
		public string EnumTypeName { get { return G(""); } set { P(value); } }
		public string ImaginaryPartValueExpr { get { return G(""); } set { P(value); } }
		public string TSObjectParameterType { get { return G(""); } set { P(value); } }
		public int Flags { get { return G<int>(); } set { P(value); } }

		public string DisplayValueExpr
		{
			get { return ImaginaryPartValueExpr.Length > 0 ? ValueExpr + " + " + ImaginaryPartValueExpr + "i" : ValueExpr; }
		}

		// The C declaration of the parameter, from its type and how it is passed.
		public string GetDllInfoType()
		{
			string t = Type.ToString().Replace("CParamType_", ""), name = t == "CString" || t == "CStringBuffer" ? "char *" : t.StartsWith("UnicodeString") ? "wchar_t *"
				: t.StartsWith("Int") || t.StartsWith("UInt") ? t.ToLowerInvariant() + "_t" : t == "Float32" ? "float" : t == "Float64" ? "double" : t == "CVIHandle" ? "int"
				: t == "CommonCParameterTypeVoid" ? "void" : t + " *";
			bool pointer = (Pass == CommonCParameterPassOptions.CParamPass_ByPointer || Pass == CommonCParameterPassOptions.CParamPass_ByConstPointer) && !name.EndsWith("*") || ArrayDimensions > 0;
			bool isConst = Pass == CommonCParameterPassOptions.CParamPass_ByConst || Pass == CommonCParameterPassOptions.CParamPass_ByConstPointer || Pass == CommonCParameterPassOptions.CParamPass_ByConstReference;
			return (isConst ? "const " : "") + name + (pointer ? " *" : Pass == CommonCParameterPassOptions.CParamPass_ByReference ? " &" : "");
		}

		public bool EnumTypeParamIsCompatible(string enumTypeName, out string enumType)
		{
			enumType = enumTypeName ?? "";
			return enumType.Length > 0 && (EnumTypeName.Length == 0 || EnumTypeName == enumType);
		}

		public bool NumericTypeParamIsCompatible(string numericTypeName, out string numericType)
		{
			string name = numericType = numericTypeName ?? "";
			return Enum.GetNames(typeof(CommonCParameterTypes)).Any(n => n.EndsWith("_" + name, StringComparison.OrdinalIgnoreCase));
		}
	}

	internal sealed class AxParam : ParamNode, ActiveXParameter
	{
		AxParam(PropertyObject po) : base(po)
		{
		}

		static readonly string[] fields = { "ParameterName", "Name", "ValueExpr", "ArgVal", "UseDefaultValue", "UseDefault", "TypeDisplayString", "DisplayType", "IsOptional", "IsServerOptional", "Direction", "Direction", "", "ArgDisplayVal" };

		protected override string[] Fields
		{
			get { return fields; }
		}

		public PropertyValueTypes Type { get { return G<PropertyValueTypes>(); } }
		public string DisplayType { get { return TypeDisplayString; } }
		public int Direction { get { return G<int>(); } }
		public string EnumTypeName { get { return G(""); } }
		public bool UseDefault { get { return UseDefaultValue; } set { UseDefaultValue = value; } }
	}

	internal sealed class PyParam : ParamNode, PythonParameter
	{
		PyParam(PropertyObject po) : base(po)
		{
		}

		static readonly string[] fields = { "ParameterName", "Name", "ValueExpr", "ArgumentValue", "Category", "Type", "", "ArgumentDisplayValue" };

		protected override string[] Fields
		{
			get { return fields; }
		}

		public PythonParameterCategories Category { get { return G<PythonParameterCategories>(); } set { P(value); } }
	}

	internal sealed class SeqParam : ParamNode, SequenceCallParameter
	{
		SeqParam(PropertyObject po) : base(po)
		{
		}

		static readonly string[] fields = { "ValueExpr", "Expr", "UseDefaultValue", "UseDef" };

		protected override string[] Fields
		{
			get { return fields; }
		}

		public string Name { get { return ParameterName; } }
		public string Comment { get { return G(""); } }
		public PropertyValueTypes Type { get { return G<PropertyValueTypes>(); } }
		public bool PassByReference { get { return G<bool>(); } }
	}

	// A property node's property (VI and GVI adapters).
	internal sealed class NodeProp : Node, LabVIEWNodeProperty, LabVIEWNXGNodeProperty
	{
		NodeProp(PropertyObject po) : base(po)
		{
		}

		public string DataName { get { return G(""); } }
		public string LongName { get { return G(""); } }
		public string UniqueID { get { return G(""); } }
		LabVIEWNodePropertyDirections LabVIEWNodeProperty.Direction { get { return G<LabVIEWNodePropertyDirections>(0, "Direction"); } }
		LabVIEWNXGNodePropertyDirections LabVIEWNXGNodeProperty.Direction { get { return G<LabVIEWNXGNodePropertyDirections>(0, "Direction"); } }
	}

	// Every collection of the adapters: an array property of the tree.
	internal sealed class Items : NodeList, LabVIEWParameterElements, LabVIEWNXGParameters, DotNetParameters, DotNetCalls, CVIParameters, DllParameters,
		ActiveXParameters, PythonParameters, SequenceCallParameters, LabVIEWNodeProperties, LabVIEWNXGNodeProperties
	{
		internal Items(PropertyObject owner, string path, Func<PropertyObject, object> view) : base(owner, path, view)
		{
		}

		internal object Item(int index)
		{
			return At(index);
		}

		internal void InsertCopy(int index, PropertyObject prototype)
		{
			PropertyObject array = Array();
			array.InsertElements(index, 1, 0);
			if (prototype != null)
				array.SetPropertyObjectByOffset(index, 0, prototype.Clone("", 0));
		}

		LabVIEWParameterElement LabVIEWParameterElements.this[int index] { get { return (LabVIEWParameterElement)At(index); } }
		LabVIEWNXGParameter LabVIEWNXGParameters.this[int index] { get { return (LabVIEWNXGParameter)At(index); } }
		DotNetParameter DotNetParameters.this[int index] { get { return (DotNetParameter)At(index); } }
		DotNetCall DotNetCalls.this[int index] { get { return (DotNetCall)At(index); } }
		CVIParameter CVIParameters.this[int index] { get { return (CVIParameter)At(index); } }
		DllParameter DllParameters.this[int index] { get { return (DllParameter)At(index); } }
		ActiveXParameter ActiveXParameters.this[int index] { get { return (ActiveXParameter)At(index); } }
		SequenceCallParameter SequenceCallParameters.this[int index] { get { return (SequenceCallParameter)At(index); } }
		LabVIEWNodeProperty LabVIEWNodeProperties.this[object index] { get { return (LabVIEWNodeProperty)At(Convert.ToInt32(index)); } }
		LabVIEWNXGNodeProperty LabVIEWNXGNodeProperties.this[object index] { get { return (LabVIEWNXGNodeProperty)At(Convert.ToInt32(index)); } }

		DotNetCall DotNetCalls.New(int index)
		{
			return (DotNetCall)Add(index);
		}

		CVIParameter CVIParameters.New(int index, string name, string valueExpr, CVIParameterCategories category, CommonCParameterPassOptions pass, CommonCParameterTypes type)
		{
			return (CVIParameter)Add(index, "ParameterName", name, "ValueExpr", valueExpr, "Category", category, "Pass", pass, "Type", type);
		}

		DllParameter DllParameters.New(int index, string name, string valueExpr, DllParameterCategories category, CommonCParameterPassOptions pass, CommonCParameterTypes type)
		{
			return (DllParameter)Add(index, "ParameterName", name, "ValueExpr", valueExpr, "Category", category, "Pass", pass, "Type", type);
		}

		PythonParameter PythonParameters.New(int index, string name, string valueExpr, PythonParameterCategories category)
		{
			return (PythonParameter)Add(index, "ParameterName", name, "ValueExpr", valueExpr, "Category", category);
		}

		LabVIEWNodeProperty LabVIEWNodeProperties.New(int index, string longName, string dataName, string uniqueID, LabVIEWNodePropertyDirections direction)
		{
			return (LabVIEWNodeProperty)Add(index, "LongName", longName, "DataName", dataName, "UniqueID", uniqueID, "Direction", direction);
		}

		LabVIEWNXGNodeProperty LabVIEWNXGNodeProperties.New(int index, string longName, string dataName, string uniqueID, LabVIEWNXGNodePropertyDirections direction)
		{
			return (LabVIEWNXGNodeProperty)Add(index, "LongName", longName, "DataName", dataName, "UniqueID", uniqueID, "Direction", direction);
		}
	}

	// The types of value a parameter accepts, from its type's name.
	internal sealed class EvalTypes : EvaluationTypes
	{
		public PropertyRepresentations[] AllowedArrayRepresentations { get; set; }
		public PropertyRepresentations[] AllowedRepresentations { get; set; }
		public string[] ArrayOfNamedTypes { get; set; }
		public string[] NamedTypes { get; set; }
		public int PropertyValueTypeFlags { get; set; }

		internal static EvaluationTypes For(string typeName)
		{
			string t = (typeName ?? "").ToLowerInvariant();
			// Unlike TestStand, which takes the accepted types from the parameter's data type,
			// this stub guesses them from substrings of the display name: "Int32" contains "int"
			// and gets the number flag, "char *" gets the string flag, and a name matching neither
			// gives -1, with every bit set. The string test runs first, so "UInt8 string" counts
			// as a string.
			int flags = t.Contains("str") || t.Contains("char") ? (int)API.PropertyValueTypeFlags.PropValTypeFlag_String
				: System.Text.RegularExpressions.Regex.IsMatch(t, @"int|double|float|single|byte|short|long|decimal|num|dbl|sgl") ? (int)API.PropertyValueTypeFlags.PropValTypeFlag_Number : -1;
			// The named types and both representation lists are always empty in this stub, so only
			// the flags say what a parameter accepts.
			return new EvalTypes { NamedTypes = new string[0], ArrayOfNamedTypes = new string[0], AllowedRepresentations = new PropertyRepresentations[0], AllowedArrayRepresentations = new PropertyRepresentations[0], PropertyValueTypeFlags = flags };
		}
	}
}
