// Stand-in for the engine's API (can't be had here): expressions (literals, lookups, arithmetic, comparisons, concatenation, assignments).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace NationalInstruments.TestStand.Interop.API
{
	public interface Expression
	{
		string Text { get; set; }
		int NumTokens { get; }
		void Tokenize(int options, int reserved);
		void GetToken(int tokenIndex, out TokenCode tokenCode, out int startIndex, out int endIndex, out string tokenText);
		object GetConstantValue();
		PropertyObject Evaluate(PropertyObject context, OptionsValue options = default(OptionsValue));
		bool Validate(PropertyObject context, bool allowEmpty, int options, out string errorMessage, out int errorStart, out int errorEnd);
		TSError ValidateEvaluationType(EvaluationTypes validTypes, PropertyObject[] additionalConstants, PropertyObject context, int options, out string errorMessage, out int errorStart, out int errorEnd);
	}

	public interface EvaluationTypes
	{
		int PropertyValueTypeFlags { get; set; }
		PropertyRepresentations[] AllowedRepresentations { get; set; }
		PropertyRepresentations[] AllowedArrayRepresentations { get; set; }
		string[] NamedTypes { get; set; }
		string[] ArrayOfNamedTypes { get; set; }
	}

	internal class EvaluationTypesObj : EvaluationTypes
	{
		public int PropertyValueTypeFlags { get; set; }
		public PropertyRepresentations[] AllowedRepresentations { get; set; }
		public PropertyRepresentations[] AllowedArrayRepresentations { get; set; }
		public string[] NamedTypes { get; set; } = new string[0];
		public string[] ArrayOfNamedTypes { get; set; } = new string[0];

		// The flag bit of a value, as the callers compute it: String 0x1, Boolean 0x2, Number 0x4, Reference 0x8,
		// Container 0x10, named type 0x20; arrays of those 0x40 ... 0x800.
		internal static int FlagOf(PropObj value)
		{
			value = value.Target;
			bool array = value.valueType == PropertyValueTypes.PropValType_Array;
			PropObj e = array && value.prototype != null ? value.prototype : value;
			int bit;
			switch (e.valueType)
			{
				case PropertyValueTypes.PropValType_String: bit = 0x1; break;
				case PropertyValueTypes.PropValType_Boolean: bit = 0x2; break;
				case PropertyValueTypes.PropValType_Number: bit = 0x4; break;
				case PropertyValueTypes.PropValType_Reference: bit = 0x8; break;
				case PropertyValueTypes.PropValType_Enum: return 0x20000;
				default: bit = e.typeName.Length > 0 ? 0x20 : 0x10; break;
			}
			return array ? bit << 6 : bit;
		}

		// Any caller's evaluation types (an adapter's parameter gives its own).
		internal static bool Allows(EvaluationTypes types, PropObj value)
		{
			int flags = types.PropertyValueTypeFlags;
			return flags == -1 || (flags & FlagOf(value)) != 0 || (flags & EvaluationTypeConstants.TS_EvaluationType_PropertyObject) != 0
				|| types.NamedTypes != null && Array.IndexOf(types.NamedTypes, value.Target.typeName) >= 0;
		}
	}

	internal class ExpressionObj : Expression
	{
		readonly EngineClass engine;
		string text = "";
		List<ExpressionParser.Token> tokens = new List<ExpressionParser.Token>();

		internal ExpressionObj(EngineClass engine)
		{
			this.engine = engine;
		}

		public string Text
		{
			get { return text; }
			set { text = value ?? ""; Tokenize(0, 0); }
		}

		public int NumTokens { get { return tokens.Count; } }

		public void Tokenize(int options, int reserved)
		{
			try
			{
				tokens = ExpressionParser.Lex(text);
			}
			catch (System.Runtime.InteropServices.COMException)
			{
				tokens = new List<ExpressionParser.Token>();
			}
		}

		public void GetToken(int tokenIndex, out TokenCode tokenCode, out int startIndex, out int endIndex, out string tokenText)
		{
			ExpressionParser.Token t = tokens[tokenIndex];
			tokenCode = t.Code;
			startIndex = t.Start;
			endIndex = t.Start + t.Text.Length;
			tokenText = t.Text;
		}

		public object GetConstantValue()
		{
			if (tokens.Count == 0 || tokens.Any(t => t.Code == TokenCode.IdentifierInt))
				return null;
			try
			{
				return ExpressionParser.Evaluate(text, null).Value;
			}
			catch (System.Runtime.InteropServices.COMException)
			{
				return null;
			}
		}

		public PropertyObject Evaluate(PropertyObject context, OptionsValue options = default(OptionsValue))
		{
			return ExpressionParser.Evaluate(text, context == null ? null : PropObj.Of(context));
		}

		public bool Validate(PropertyObject context, bool allowEmpty, int options, out string errorMessage, out int errorStart, out int errorEnd)
		{
			if (allowEmpty && text.Trim().Length == 0)
			{
				errorMessage = "";
				errorStart = errorEnd = 0;
				return true;
			}
			return ExpressionParser.Check(text, context == null ? null : PropObj.Of(context), out errorMessage, out errorStart, out errorEnd) == 0;
		}

		public TSError ValidateEvaluationType(EvaluationTypes validTypes, PropertyObject[] additionalConstants, PropertyObject context, int options, out string errorMessage, out int errorStart, out int errorEnd)
		{
			PropObj root = context == null ? null : PropObj.Of(context);
			if (additionalConstants != null && additionalConstants.Length > 0)
			{
				PropObj withConstants = new PropObj(PropertyValueTypes.PropValType_Container);
				if (root != null)
					foreach (PropObj child in root.Target.Items)
						withConstants.Add(new PropObj(PropertyValueTypes.PropValType_Container, child.name) { alias = child }, -1);
				foreach (PropertyObject c in additionalConstants)
					withConstants.Add(new PropObj(PropertyValueTypes.PropValType_Container, c.Name) { alias = PropObj.Of(c) }, -1);
				root = withConstants;
			}
			int code = ExpressionParser.Check(text, root, out errorMessage, out errorStart, out errorEnd);
			if (code != 0)
				return (TSError)code;
			// Empty is no variable: unless empty is allowed (option 1), a variable is asked for in vain.
			if (text.Trim().Length == 0 && (options & 1) == 0 && validTypes != null && (validTypes.PropertyValueTypeFlags & EvaluationTypeConstants.TS_EvaluationType_Variable) != 0)
			{
				errorMessage = "The expression is empty.";
				return (TSError)Errors.SyntaxError;
			}
			if (text.Trim().Length == 0 || validTypes == null || root == null)
				return TSError.TS_Err_NoError;
			PropObj value = ExpressionParser.Evaluate(text, root, false);
			if (EvaluationTypesObj.Allows(validTypes, value))
				return TSError.TS_Err_NoError;
			errorMessage = "Unexpected type: the expression gives " + value.Type.DisplayString + ".";
			errorStart = 0;
			errorEnd = text.Length;
			return (TSError)Errors.TypeMismatch;
		}
	}

	// A property of the engine's Expression data type (a string named "Expression") is also an expression: its value is the text.
	internal class ExpressionPropObj : PropObj, Expression
	{
		internal ExpressionPropObj() : base(PropertyValueTypes.PropValType_String)
		{
			typeName = "Expression";
		}

		internal static bool IsOne(PropertyValueTypes valueType, string typeName)
		{
			return valueType == PropertyValueTypes.PropValType_String && typeName == "Expression";
		}

		protected override PropObj NewOfSameKind()
		{
			return new ExpressionPropObj();
		}

		Expression Parsed { get { return new ExpressionObj(null) { Text = GetValString("", 0) }; } }
		string Expression.Text { get { return GetValString("", 0); } set { SetValString("", 0, value ?? ""); } }
		int Expression.NumTokens { get { return Parsed.NumTokens; } }
		void Expression.Tokenize(int options, int reserved) { }
		void Expression.GetToken(int tokenIndex, out TokenCode tokenCode, out int startIndex, out int endIndex, out string tokenText) { Parsed.GetToken(tokenIndex, out tokenCode, out startIndex, out endIndex, out tokenText); }
		object Expression.GetConstantValue() { return Parsed.GetConstantValue(); }
		PropertyObject Expression.Evaluate(PropertyObject context, OptionsValue options) { return Parsed.Evaluate(context, options); }
		bool Expression.Validate(PropertyObject context, bool allowEmpty, int options, out string errorMessage, out int errorStart, out int errorEnd) { return Parsed.Validate(context, allowEmpty, options, out errorMessage, out errorStart, out errorEnd); }
		TSError Expression.ValidateEvaluationType(EvaluationTypes validTypes, PropertyObject[] additionalConstants, PropertyObject context, int options, out string errorMessage, out int errorStart, out int errorEnd) { return Parsed.ValidateEvaluationType(validTypes, additionalConstants, context, options, out errorMessage, out errorStart, out errorEnd); }
	}

	// The expression language: literals (numbers, "strings", @"verbatim strings", True, False), lookups (Locals.x, Step.Result.Numeric,
	// a.b[2]), unary - and !, * / %, + -, comparisons, == !=, && ||, lookup = value (evaluated, it sets the lookup), expressions
	// separated by commas (the value is the last), parentheses. + of two strings concatenates.
	internal static class ExpressionParser
	{
		internal class Token
		{
			internal TokenCode Code;
			internal string Text;
			internal int Start;
		}

		internal static string Quote(string s)
		{
			return "\"" + s.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\n", "\\n").Replace("\t", "\\t") + "\"";
		}

		static Exception Syntax(string message, int at)
		{
			System.Runtime.InteropServices.COMException e = Errors.Make(Errors.SyntaxError, message);
			e.Data["Position"] = at;
			return e;
		}

		internal static List<Token> Lex(string text)
		{
			List<Token> tokens = new List<Token>();
			int i = 0;
			while (i < text.Length)
			{
				char c = text[i];
				if (char.IsWhiteSpace(c))
				{
					i++;
					continue;
				}
				int start = i;
				TokenCode code;
				if (char.IsDigit(c) || (c == '.' && i + 1 < text.Length && char.IsDigit(text[i + 1])))
				{
					if (c == '0' && i + 1 < text.Length && (text[i + 1] == 'x' || text[i + 1] == 'X'))
					{
						i += 2;
						while (i < text.Length && Uri.IsHexDigit(text[i]))
							i++;
						code = TokenCode.IntInt;
					}
					else
					{
						while (i < text.Length && char.IsDigit(text[i]))
							i++;
						code = TokenCode.IntInt;
						if (i < text.Length && text[i] == '.')
						{
							code = TokenCode.DoubleInt;
							i++;
							while (i < text.Length && char.IsDigit(text[i]))
								i++;
						}
						if (i < text.Length && (text[i] == 'e' || text[i] == 'E'))
						{
							code = TokenCode.DoubleInt;
							i++;
							if (i < text.Length && (text[i] == '+' || text[i] == '-'))
								i++;
							while (i < text.Length && char.IsDigit(text[i]))
								i++;
						}
					}
				}
				else if (c == '"' || (c == '@' && i + 1 < text.Length && text[i + 1] == '"'))
				{
					// A verbatim string @"..." takes its backslashes as they stand.
					bool verbatim = c == '@';
					i += verbatim ? 2 : 1;
					while (i < text.Length && text[i] != '"')
						i += text[i] == '\\' && !verbatim ? 2 : 1;
					if (i >= text.Length)
						throw Syntax("Missing closing quote.", start);
					i++;
					code = TokenCode.StringInt;
				}
				else if (char.IsLetter(c) || c == '_')
				{
					while (i < text.Length && (char.IsLetterOrDigit(text[i]) || text[i] == '_'))
						i++;
					code = TokenCode.IdentifierInt;
				}
				else
				{
					string two = i + 1 < text.Length ? text.Substring(i, 2) : "";
					i += two == "==" || two == "!=" || two == "<>" || two == "<=" || two == ">=" || two == "&&" || two == "||" ? 2 : 1;
					// Only these operator characters are accepted, so TestStand's conditional
					// operator (a ? b : c) stops this stub with a syntax error, whereas TestStand
					// evaluates it.
					if ("+-*/%<>=!()[].,&|{}".IndexOf(c) < 0)
						throw Syntax("Unexpected character '" + c + "'.", start);
					code = c == '+' ? TokenCode.PlusInt : c == '-' ? TokenCode.MinusInt : (TokenCode)(-1);
				}
				tokens.Add(new Token { Code = code, Text = text.Substring(start, i - start), Start = start });
			}
			return tokens;
		}

		// 0 when the expression is well formed and its lookups exist; else the error code, with message and position.
		internal static int Check(string text, PropObj context, out string message, out int start, out int end)
		{
			message = "";
			start = end = 0;
			try
			{
				new Parser(Lex(text ?? ""), context, false).ParseAll();
				return 0;
			}
			catch (System.Runtime.InteropServices.COMException e)
			{
				message = e.Message;
				start = e.Data.Contains("Position") ? (int)e.Data["Position"] : 0;
				end = (text ?? "").Length;
				return e.ErrorCode;
			}
		}

		internal static PropObj Evaluate(string text, PropObj context, bool alter = true)
		{
			PropObj result = new Parser(Lex(text ?? ""), context, true) { alter = alter }.ParseAll();
			if (result.parent == null)
				return result;
			// A variable's value keeps its place: callers read the evaluated variable's Parent.
			PropObj value = result.Copy();
			value.parent = result.parent;
			return value;
		}

		class Parser
		{
			readonly List<Token> tokens;
			readonly PropObj context;
			readonly bool evaluate;
			internal bool alter;   // an assignment sets its lookup
			PropObj lookedUp;      // the last lookup's value: an assignment's left side must be it
			int pos;

			internal Parser(List<Token> tokens, PropObj context, bool evaluate)
			{
				this.tokens = tokens;
				this.context = context;
				this.evaluate = evaluate;
			}

			string Peek { get { return pos < tokens.Count ? tokens[pos].Text : null; } }
			int At { get { return pos < tokens.Count ? tokens[pos].Start : (tokens.Count > 0 ? tokens[tokens.Count - 1].Start + tokens[tokens.Count - 1].Text.Length : 0); } }

			bool Accept(string s)
			{
				if (Peek == s)
				{
					pos++;
					return true;
				}
				return false;
			}

			void Expect(string s)
			{
				if (!Accept(s))
					throw Syntax("Expected '" + s + "'.", At);
			}

			internal PropObj ParseAll()
			{
				if (tokens.Count == 0)
					return new PropObj(PropertyValueTypes.PropValType_Unknown);
				PropObj value = Comma();
				if (pos < tokens.Count)
					throw Syntax("Unexpected '" + Peek + "'.", At);
				return value;
			}

			PropObj Comma()
			{
				PropObj value = Assignment();
				while (Accept(","))
					value = Assignment();
				return value;
			}

			PropObj Assignment()
			{
				PropObj left = Or();
				if (left != lookedUp || !Accept("="))
					return left;
				PropObj value = Assignment();
				if (alter)
					left.Value = value.Value;
				return left;
			}

			PropObj Or()
			{
				PropObj left = And();
				while (Accept("||"))
					left = Bool(Truth(left) | Truth(And()));
				return left;
			}

			PropObj And()
			{
				PropObj left = Equality();
				while (Accept("&&"))
					left = Bool(Truth(left) & Truth(Equality()));
				return left;
			}

			PropObj Equality()
			{
				PropObj left = Relational();
				while (Peek == "==" || Peek == "!=" || Peek == "<>")
				{
					bool equal = tokens[pos++].Text == "==";
					PropObj right = Relational();
					left = Bool(Compare(left, right) == 0 == equal);
				}
				return left;
			}

			PropObj Relational()
			{
				PropObj left = Additive();
				while (Peek == "<" || Peek == ">" || Peek == "<=" || Peek == ">=")
				{
					string op = tokens[pos++].Text;
					int c = Compare(left, Additive());
					left = Bool(op == "<" ? c < 0 : op == ">" ? c > 0 : op == "<=" ? c <= 0 : c >= 0);
				}
				return left;
			}

			PropObj Additive()
			{
				PropObj left = Multiplicative();
				while (Peek == "+" || Peek == "-")
				{
					string op = tokens[pos++].Text;
					PropObj right = Multiplicative();
					if (op == "+" && (Kind(left) == PropertyValueTypes.PropValType_String || Kind(right) == PropertyValueTypes.PropValType_String))
					{
						if (Kind(left) != Kind(right))
							throw Errors.Make(Errors.TypeMismatch, "Unexpected type: '+' joins two strings.");
						left = Str(left.Target.text + right.Target.text);
					}
					else
						left = Num(op == "+" ? Number(left) + Number(right) : Number(left) - Number(right));
				}
				return left;
			}

			PropObj Multiplicative()
			{
				PropObj left = Unary();
				while (Peek == "*" || Peek == "/" || Peek == "%")
				{
					string op = tokens[pos++].Text;
					double a = Number(left), b = Number(Unary());
					left = Num(op == "*" ? a * b : op == "/" ? a / b : a % b);
				}
				return left;
			}

			PropObj Unary()
			{
				if (Accept("-"))
					return Num(-Number(Unary()));
				if (Accept("+"))
					return Num(Number(Unary()));
				if (Accept("!"))
					return Bool(!Truth(Unary()));
				return Primary();
			}

			PropObj Primary()
			{
				if (pos >= tokens.Count)
					throw Syntax("Unexpected end of expression.", At);
				Token t = tokens[pos];
				if (Accept("("))
				{
					PropObj inner = Comma();
					Expect(")");
					return inner;
				}
				if (Accept("{"))
				{
					// An array literal {a, b, ...}: its elements are of the first one's type.
					PropObj array = new PropObj(PropertyValueTypes.PropValType_Array);
					while (!Accept("}"))
					{
						if (array.Items.Count > 0)
							Expect(",");
						PropObj element = Or().Target.Copy();
						element.name = "";
						array.Add(element, -1);
					}
					array.prototype = array.Items.Count > 0 ? array.Items[0].Copy() : Num(0);
					return array;
				}
				switch (t.Code)
				{
					case TokenCode.IntInt:
					case TokenCode.DoubleInt:
						pos++;
						return Num(t.Text.StartsWith("0x", StringComparison.OrdinalIgnoreCase) ? Convert.ToInt64(t.Text.Substring(2), 16) : double.Parse(t.Text, NumberStyles.Float, CultureInfo.InvariantCulture));
					case TokenCode.StringInt:
						pos++;
						return Str(t.Text.StartsWith("@") ? t.Text.Substring(2, t.Text.Length - 3) : Unescape(t.Text.Substring(1, t.Text.Length - 2)));
					case TokenCode.IdentifierInt:
						if (string.Equals(t.Text, "True", StringComparison.OrdinalIgnoreCase) || string.Equals(t.Text, "False", StringComparison.OrdinalIgnoreCase))
						{
							pos++;
							return Bool(string.Equals(t.Text, "True", StringComparison.OrdinalIgnoreCase));
						}
						// A name followed by '(' is read here as a lookup, not a call, so
						// TestStand's built-in functions such as Str() or Len() give an error in
						// this stub, whereas TestStand calls them.
						return Lookup();
				}
				throw Syntax("Unexpected '" + t.Text + "'.", t.Start);
			}

			// A lookup: identifiers joined by '.', each optionally followed by [index expressions].
			PropObj Lookup()
			{
				int start = At;
				PropObj node = context;
				StringBuilder path = new StringBuilder();
				while (true)
				{
					if (pos >= tokens.Count || tokens[pos].Code != TokenCode.IdentifierInt)
						throw Syntax("Expected a name.", At);
					Token t = tokens[pos];
					pos++;
					path.Append(path.Length > 0 ? "." : "").Append(t.Text);
					node = Step(node, t.Text, path.ToString(), start);
					while (Accept("["))
					{
						PropObj index = Or();
						Expect("]");
						path.Append("[]");
						node = Step(node, "[" + (Kind(index) == PropertyValueTypes.PropValType_String ? "\"" + index.Target.text + "\"" : ((int)Number(index)).ToString(CultureInfo.InvariantCulture)) + "]", path.ToString(), start);
					}
					if (!Accept("."))
						break;
				}
				return lookedUp = node == null ? new PropObj(PropertyValueTypes.PropValType_Number) : node;
			}

			PropObj Step(PropObj node, string part, string path, int start)
			{
				if (context == null)
				{
					if (evaluate)
						throw Syntax("Unknown variable or property name '" + path + "'.", start);
					return null;
				}
				if (node == null)
					return null;
				PropObj next = node.Child(part);
				if (next == null && (evaluate || !part.StartsWith("[")))
				{
					System.Runtime.InteropServices.COMException e = Errors.Make(Errors.UnknownProperty, "Unknown variable or property name '" + path + "'.");
					e.Data["Position"] = start;
					throw e;
				}
				return next == null ? null : next.Target;
			}

			static string Unescape(string s)
			{
				StringBuilder sb = new StringBuilder();
				for (int i = 0; i < s.Length; i++)
				{
					if (s[i] == '\\' && i + 1 < s.Length)
					{
						char n = s[++i];
						sb.Append(n == 'n' ? '\n' : n == 't' ? '\t' : n == 'r' ? '\r' : n);
					}
					else
						sb.Append(s[i]);
				}
				return sb.ToString();
			}

			static PropertyValueTypes Kind(PropObj p)
			{
				return p.Target.valueType;
			}

			static double Number(PropObj p)
			{
				p = p.Target;
				if (p.valueType == PropertyValueTypes.PropValType_Number || p.valueType == PropertyValueTypes.PropValType_Enum)
					return p.number;
				if (p.valueType == PropertyValueTypes.PropValType_Boolean)
					return p.boolean ? 1 : 0;
				throw Errors.Make(Errors.TypeMismatch, "Unexpected type: expected a number, found " + p.Type.DisplayString + ".");
			}

			static bool Truth(PropObj p)
			{
				p = p.Target;
				if (p.valueType == PropertyValueTypes.PropValType_Boolean)
					return p.boolean;
				return Number(p) != 0;
			}

			static int Compare(PropObj a, PropObj b)
			{
				if (Kind(a) == PropertyValueTypes.PropValType_String || Kind(b) == PropertyValueTypes.PropValType_String)
				{
					if (Kind(a) != Kind(b))
						throw Errors.Make(Errors.TypeMismatch, "Unexpected type: a string compares only with a string.");
					return string.CompareOrdinal(a.Target.text, b.Target.text);
				}
				return Number(a).CompareTo(Number(b));
			}

			static PropObj Num(double d)
			{
				return new PropObj(PropertyValueTypes.PropValType_Number) { number = d };
			}

			static PropObj Str(string s)
			{
				return new PropObj(PropertyValueTypes.PropValType_String) { text = s };
			}

			static PropObj Bool(bool b)
			{
				return new PropObj(PropertyValueTypes.PropValType_Boolean) { boolean = b };
			}
		}
	}
}
