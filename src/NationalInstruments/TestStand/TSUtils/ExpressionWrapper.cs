using System;
using API = NationalInstruments.TestStand.Interop.API;

namespace NationalInstruments.TestStand.TSUtils 
{
	/// <summary>
	/// An ExpressionWrapper object
	/// </summary>
	public class ExpressionWrapper
	{
		/// <summary>
		/// Wraps an engine expression and offers token queries and edits by token index; every edit
		/// rewrites Text, which tokenizes again.
		/// </summary>
		private API.Expression mExpression;
        private TestStandNumberConverter mNumberConverter;
        private int mTokenizeOptions;

        /// <summary>
        /// Initializes a new instance of the <see cref="ExpressionWrapper" /> class
        ///using API engine and default tokenization options.
        /// </summary>
        /// <param name="engine">API engine</param>
        public ExpressionWrapper(API.Engine engine) :this(engine, 0) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExpressionWrapper" /> class
        /// using API engine and given tokenization options.
        /// </summary>
        /// <param name="engine">API engine</param>
        /// <param name="tokenizeOptions">given tokenization options.</param>
        public ExpressionWrapper(API.Engine engine, int tokenizeOptions) 
		{
			mNumberConverter = new TestStandNumberConverter(engine);
			mExpression = ((API.IEngine)engine).NewExpression();
            mTokenizeOptions = tokenizeOptions;
		}

        /// <summary>
        /// Raw Text
        /// When setting Text value, it tokenizes text first to keep the text up to date.
        /// </summary>
		public string Text
		{
			get	{ return mExpression.Text; }
			set 
            { 
                mExpression.Text = value;
                // Re-tokenizing on every set keeps NumTokens and token char offsets in step with
                // the text; ReplaceText depends on this.
                mExpression.Tokenize(mTokenizeOptions, 0); 
            }
        }

        /// <summary>
        /// NumTokens
        /// </summary>
        /// <value>Token numbers</value>
		public int NumTokens	
		{
			get	{ return mExpression.NumTokens; }
		}
		
        /// <summary>
        /// Expression property
        /// </summary>
        public API.Expression Expression
		{
			get {return mExpression;}
		}

        /// <summary>
        /// The method ValidateTokenIndex checks the passed tokenindex value to make sure that it is a valid
        /// index into the tokens in the expression.
        /// </summary>
        /// <param name="tokenIndex">Token Index, that as per this code starts at 0. It has to be greater than or equal
        /// to zero and must have a value less than NumTokens</param>
        private void ValidateTokenIndex(int tokenIndex)
        {
            // Index 0 is the first token; an expression with zero tokens rejects every index.
            if (tokenIndex < 0 || tokenIndex >= NumTokens)
            {
                throw new IndexOutOfRangeException();
            }
        }

        /// <summary>
        /// Checks to see if a particular token is an identifier and equals a
        /// given string.
        /// For example, ExprWrapper("first") is valid and you can get the following values:
        /// tokenIndex         identifier
        ///     0                first
        ///     1                ExprWrapper
        ///     2                (
        /// </summary>
        /// <param name="tokenIndex">Index of token that as per this code starts at 0. 
        /// It has to be greater than or equal to zero and must have a value less than 
        /// NumTokens</param>
        public bool IsTokenIdentifier(int tokenIndex,string identifier)
        {
            ValidateTokenIndex(tokenIndex);
            string tokenString;
            int charIndex, numChars;
            API.TokenCode tokenCode;
            mExpression.GetToken(tokenIndex, out tokenCode, out charIndex, out numChars, out tokenString);
            // Identifier names are compared without regard to case.
            return ((tokenCode == API.TokenCode.IdentifierInt)
                && MiscUtil.StringEqualsIgnoreCase(tokenString, identifier));
        }
        /// <summary>
        /// Verifies whether token with a given token code exists in an expression.
        /// For example, if Expr is "first", token for token index 0 denotes identifier. 
        /// </summary>
        /// <param name="tokenIndex">tokenIndex that as per this code that starts at 0.
        ///It has to be greater than or equal to zero and must have a value less 
        ///than NumTokens</param>
        /// <param name="expectedTokenCode">given token code.</param>
        /// <returns>boolean value indicating whether the token code exists in the token
        /// index (true) or not (false).</returns>
        public bool IsTokenCode(int tokenIndex, API.TokenCode expectedTokenCode)
        {
            ValidateTokenIndex(tokenIndex);
            string tokenString;
            int charIndex, numChars;
            API.TokenCode tokenCode;
            mExpression.GetToken(tokenIndex, out tokenCode, out charIndex, out numChars, out tokenString);
            return tokenCode == expectedTokenCode;
        }

        /// <summary>
        /// Determines if the token is number. Valid token codes are IntConstant,
        /// DoubleConstant, LongConstant, UnsignedLongConstant, DateTimeConstant, 
        /// ImaginaryIntConstant and ImaginaryDoubleConstant.
        /// </summary>
        /// <param name="tokenIndex">Index of token that as per this code starts at 0. 
        /// It has to be greater than or equal to zero and must have a value less than 
        /// NumTokens</param>
        /// <returns>boolean value indicating whether the token 
        /// is a number (true) or not (false).</returns>
        public bool IsTokenNumber(int tokenIndex)
        {
            ValidateTokenIndex(tokenIndex);
            string tokenString;
            int charIndex, numChars;
            API.TokenCode tokenCode;
            mExpression.GetToken(tokenIndex, out tokenCode, out charIndex, out numChars, out tokenString);
            return ((tokenCode == API.TokenCode.FloatingPointInt)
                || (tokenCode == API.TokenCode.DoubleInt)
                || (tokenCode == API.TokenCode.IntInt)
                || (tokenCode == API.TokenCode.LongInt)
                || (tokenCode == API.TokenCode.DateTimeInt)
                || (tokenCode == API.TokenCode.ImaginaryDoubleInt)
                || (tokenCode == API.TokenCode.ImaginaryIntInt));
        }
        /// <summary>
        /// Determines if the token is sign. Valid token codes are  Plus,Minus token codes.
        /// </summary>
        /// <param name="tokenIndex">Index of token that as per this code starts at 0. 
        /// It has to be greater than or equal to zero and must have a value less than 
        /// NumTokens</param>
        /// <returns>true or false value depending on success.</returns>
        public bool IsTokenSign(int tokenIndex)
        {
            ValidateTokenIndex(tokenIndex);
            string tokenString;
            int charIndex, numChars;
            API.TokenCode tokenCode;
            mExpression.GetToken(tokenIndex, out tokenCode, out charIndex, out numChars, out tokenString);
            return ((tokenCode == API.TokenCode.PlusInt)
                    || (tokenCode == API.TokenCode.MinusInt));
        }


        /// <summary>
        /// Determines if the given token is a string and equals a string constant.
        /// For example, ExprWrapper("first") is valid and you can get following values:
        /// tokenIndex         string constant
        ///     0                "first"
        /// Additionally if text argument is '"first"') then expect the function to return true.
        /// </summary>
        /// <param name="tokenIndex">Index of token that as per this code starts at 0. 
        /// It has to be greater than or equal to zero and must have a value less than 
        /// NumTokens</param>
        /// <param name="text">A string constant</param>
        public bool IsTokenString(int tokenIndex, string text)
        {
            ValidateTokenIndex(tokenIndex);
            string tokenString;
            int charIndex, numChars;
            API.TokenCode tokenCode;
            mExpression.GetToken(tokenIndex, out tokenCode, out charIndex, out numChars, out tokenString);
            return ((tokenCode == API.TokenCode.StringInt)
                && MiscUtil.StringEqualsIgnoreCase(tokenString, "\"" + text + "\""));
        }

        /// <summary>
        /// Sets an identified token to a new value
        /// For example, Expr.SetIdentifier(0,"second") is a valid expression and you 
        /// can get the following values:
        /// *Here index collumn is for GetToken's return value, not for token index.
        /// token index           identifier
        ///    0                   second
        ///    *1                  Expr
        ///    *2                  (
        /// </summary>
        /// <param name="tokenIndex">The index of a token that as per this code starts at 0. 
        /// It has to be greater than or equal to zero and must have a value less than 
        /// NumTokens</param>
        /// <param name="newIdentifier">new identifier</param>
        public void SetIdentifier(int tokenIndex, string newIdentifier)
        {
            ValidateTokenIndex(tokenIndex);
            string tokenString;
            int charIndex, numChars;
            API.TokenCode tokenCode;
            mExpression.GetToken(tokenIndex, out tokenCode, out charIndex, out numChars, out tokenString);
            // Replaces exactly the token's characters; later tokens move by the length difference,
            // which is why Text is tokenized again.
            ReplaceText(charIndex, numChars, newIdentifier);
        }

        /// <summary>
        /// Returns the identifier,constant, etc. of the token at the given index.
        /// </summary>
        /// <param name="tokenIndex">tokenIndex, that as per this code starts at 0, for the token text. 
        /// It has to be greater than or equal to zero and must have a value less than 
        /// NumTokens</param>
        public string GetTokenText(int tokenIndex)
        {
            ValidateTokenIndex(tokenIndex);
            string tokenString;
            int charIndex, numChars;
            API.TokenCode tokenCode;
            mExpression.GetToken(tokenIndex, out tokenCode, out charIndex, out numChars, out tokenString);
            return tokenString;
        }

        /// <summary>
        /// Sets a new text to an identified token.
        /// </summary>
        /// <param name="tokenIndex">Index of a token that as per this code starts at 0.It has to 
        /// be greater than or equal to zero and must have a value less than 
        /// NumTokens</param>
        /// <param name="newTokenText">New text for the token. For example,
        /// expression is "first". Then, if we call SetTokenText(0,"aatad*"), then expr get updated
        /// to be aatad*("aatad*" is identifier token type.)
        ///</param>
        public void SetTokenText(int tokenIndex, string newTokenText)
        {
            ValidateTokenIndex(tokenIndex);
          string tokenString;
            int charIndex, numChars;
            API.TokenCode tokenCode;
            mExpression.GetToken(tokenIndex, out tokenCode, out charIndex, out numChars, out tokenString);
            ReplaceText(charIndex, numChars, newTokenText);
        }

        /// <summary>
        /// Method SetNumberConstant sets a new number for the token. 
        /// Valid token codes are IntConstant, DoubleConstant, LongConstant,
        /// UnsignedLongConstant, DateTimeConstant, ImaginaryIntConstant,
        /// and ImaginaryDoubleConstant.
        ///  For example, expression is "Exp1 + first3*3". Then, if we call SetNumberConstant(3,5)
        /// (token index is 3),
        /// then the token becomes 5 and the expression becomes "Exp1 + first3*5". 
        /// </summary>
        /// <param name="tokenIndex">Index of a token that as per this code starts at 0. 
        /// It has to be greater than or equal to zero and must have a value less than 
        /// NumTokens</param>
        /// <param name="newNumber">new numeric value that shoudl replace the
        /// current identified token.
        /// </param>
        public void SetNumberConstant(int tokenIndex, double newNumber)
        {
            ValidateTokenIndex(tokenIndex);

            // Find the token in the expression that will get changed.
            string tokenString;
            int charIndex, numChars;
            API.TokenCode tokenCode;
            mExpression.GetToken(tokenIndex, out tokenCode, out charIndex, out numChars, out tokenString);

            // Goes through the engine number converter so the written number uses the engine's
            // number format rather than the .NET default.
            string numString = mNumberConverter.NumberToString(newNumber, false);
            ReplaceText(charIndex, numChars, numString);
        }
 
        /// <summary>
        /// Method GetNumberConstant returns the numeric value of the token.
        /// Valid token codes are IntConstant, DoubleConstant, LongConstant, UnsignedLongConstant,
        /// DateTimeConstant, ImaginaryIntConstant, and ImaginaryDoubleConstant.
        /// For example, expression is "first3x*3.5+5 * Exp1". Then, GetNumberConstant(3) returns 5.
        /// </summary>
        /// <param name="tokenIndex">Index of a token that as per this code starts at 0. 
        /// It has to be greater than or equal to zero and must have a value less than 
        /// NumTokens</param>
        public double GetNumberConstant(int tokenIndex)
        {
            ValidateTokenIndex(tokenIndex);

            // Find the token in the expression that will get returned.
            string tokenString;
            int charIndex, numChars;
            API.TokenCode tokenCode;
            mExpression.GetToken(tokenIndex, out tokenCode, out charIndex, out numChars, out tokenString);

            // Convert its value to a C double
            double original;
            // The result of the conversion is not checked, so a token that is not a number yields
            // whatever the converter leaves in original.
            mNumberConverter.StringToNumber(tokenString, out original, false);
            return original;
        }


        /// <summary>
        /// Sets a new String constant.
        /// For example, expression is Expr("first"). Then, token index 2 is a string constant "first", 
        /// and if we call SetStringConstant(2,"second"), then the function changes token 2 to "second" 
        /// and expression becomes Expr("second").
        /// </summary>
        /// <param name="tokenIndex">Index of a token that as per this code starts at 0.
        ///It has to be greater than or equal to zero and must have a value less than 
        /// NumTokens</param>
        /// <param name="newText">new string of characters.</param>
        public void SetStringConstant(int tokenIndex, string newText)
        {
            ValidateTokenIndex(tokenIndex);

            // Find the token in the expression that will get returned.
            string tokenString;
            int charIndex, numChars;
            API.TokenCode tokenCode;
            mExpression.GetToken(tokenIndex, out tokenCode, out charIndex, out numChars, out tokenString);
            // newText is quoted but not escaped; embedded quotes or backslashes end up in the
            // expression as they are.
            ReplaceText(charIndex, numChars, "\"" + newText + "\"");
        }

        /// <summary>
        /// Method GetStringConstant returns the text of the token after removing the two quotes 
        /// around it. If token is not string constant, unexpected results will be returned.
        /// For example, expression is Exp ("first"). Then, token index 2 is a string constant "first", 
        /// and GetStringConstant(2) returns first.
        /// </summary>
        /// <param name="tokenIndex">Index of a token that as per this code starts at 0. 
        /// It has to be greater than or equal to zero and must have a value less than 
        /// NumTokens</param>
        /// <returns>string</returns>
        public string GetStringConstant(int tokenIndex)
        {
            ValidateTokenIndex(tokenIndex);

            // Find the token in the expression that will get returned.
            string tokenString;
            int charIndex, numChars;
            API.TokenCode tokenCode;
            mExpression.GetToken(tokenIndex, out tokenCode, out charIndex, out numChars, out tokenString);
            // Strips the first and last characters; for "\"ab\"" this gives ab. A token shorter
            // than 2 characters makes Remove throw.
            return tokenString.Remove(tokenString.Length - 1,1).Remove(0,1);
        }

        /// <summary>
        /// BLACK BOX Startegy:
        ///  ReplaceText(0,1,"BETA")' is a legal operation and the expression becomes
        ///   "BETAlpha+* /-()" and you can get the follwing value:
        ///  tokenIndex          identifier
        ///      0                BETAlpha
        ///      1                +
        ///      2                 *
        ///      3                 /
        ///      4                -
        ///      5                (
        ///      6                )
        /// </summary>
        private void ReplaceText(int charIndex, int numChars, string newText)
        {
            // Removes numChars at charIndex, then inserts; with "Alpha+..." and (0,1,"BETA") this
            // gives "BETAlpha+...".
            string newExpression = Text;
            newExpression = newExpression.Remove(charIndex, numChars);
            newExpression = newExpression.Insert(charIndex, newText);
            // Assigning through Text re-tokenizes, so earlier token indexes may now point to
            // different tokens.
            Text = newExpression;
        }

        /// <summary>
        /// Returns true if the the expression is a string constant (only one token exists).
        /// For example, if exprWrapper("first")  is valid expression, and you call 
        /// IsStringLiteral()'. Expect true value. On the other hand,  exprWrapper("Exp*Str") is not valid.
        /// In this case, you will get f alse value.
        /// </summary>
        /// <returns>Boolean value true if it is a Literal,false if not.</returns>
        public bool IsStringLiteral()
        {
            return ((NumTokens == 1) && IsTokenCode(0, API.TokenCode.StringInt));
        }
        /// <summary>
        /// Returns true if the the expression is a string constant (only one token exists) that
        /// can be unescaped without changing its value. 
        /// For example, exprWrapper("first") is a string constant whose value does not change when
        /// unescaped and escaped again, so expect true value. On the other hand,  exprWrapper("Exp*Str") is not valid.
        /// In this case, you will get f alse value.
        /// </summary>
        /// <returns>Boolean value true/false.</returns>
        public bool IsStringLiteralAndCanUnescape()
        {
            bool result = false;
            if ((NumTokens == 1) && IsTokenCode(0, API.TokenCode.StringInt))
            {
                string originalStringValue = GetStringConstant(0);
                // True only if an unescape/escape round trip gives back the same text, so the
                // literal can be shown unescaped and written back unchanged.
                string unescapedAndEscapedStringValue = MiscUtil.EscapeSpecialChars(MiscUtil.UnescapeSpecialChars(originalStringValue, false), false);
                result = (originalStringValue == unescapedAndEscapedStringValue);
            }
            return result;
        }
        /// <summary>
        /// The method IsNumericLiteral returns true if the expression is a numeric
        /// constant with or without a sign.
        /// For example, exprWrapper("Exp1")  is valid expression, and you call expr.IsNumericLiteral()'. Expect
        /// false value. On the other hand,  exprWrapper("3.14") is not valid.
        /// In this case, you will get true value.
        /// </summary>
        /// <returns>Boolean value true/false.</returns>
        public bool IsNumericLiteral()
        {
            if (NumTokens == 1)
            {
                return IsTokenNumber(0);
            }
            else if (NumTokens == 2)
            {
                // A two-token form allows one leading sign: "-3" is a sign token then a number
                // token.
                return IsTokenSign(0) && IsTokenNumber(1);
            }
            return false;
        }

    }
}
