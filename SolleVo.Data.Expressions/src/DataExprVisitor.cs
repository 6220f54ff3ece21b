using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using Antlr4.Runtime;
using Antlr4.Runtime.Misc;
using Antlr4.Runtime.Tree;

namespace SolleVo.Data.Expressions
{
	/// <summary>
    /// This class is reposible for walking the parse tree and building up the expression value
	/// </summary>
    class DataExprVisitor : DataExprBaseVisitor<DEValue>
    {
        /// <summary>
        /// The Expression Service will attempt to strictly follow the 
        /// ANSI-89 rules when dealing with NULL value expressions if this 
        /// flag is true.
        /// </summary>
        public Boolean AnsiNull = true;
        /// <summary>
        /// The row that the expression is being evaluated against.  This may 
        /// be a null reference when the expression is being evaluated 
        /// without data.
        /// </summary>
        public DataRow Row = null;
        ///  <summary>
        ///  The data kinds that are available to the expression.  This is
        ///  analogous to the column definitions used for row parameters.
        ///  </summary>
        public Dictionary<string, int> Kinds = new Dictionary<string,int>();

        #region Null Valued Expression

        /// <summary>
        /// This method is called when visiting a default leaf node
        /// </summary>
        /// <param name="context">Represents a NULL expression in the parse tree</param>
        /// <returns>
        /// The return value is always an empty expression value
        /// </returns>
        public override DEValue VisitNullExpression(DataExprParser.NullExpressionContext context)
        {
            return new DEValue(null);
        }

        #endregion

        #region Data Accessor

        /// <summary>
        /// If the expression is a data kind accessor, find the kind in the kind 
        /// collection and return the value for the data row.  If there is no 
        /// available data context, return null
        /// </summary>
        /// <param name="context"> An expression made up of a data kind</param>
        /// <returns>
        /// If there is a data row available use it to look up the data kind 
        /// value and return it.  Otherwise return an empty expression value
        /// </returns>
        /// <exception cref="DataExprKindException">
        /// This exception is thrown if a row is available but
        /// the kind in the expression is not in the kind collection
        /// </exception>
        public override DEValue VisitDataKindExpression(DataExprParser.DataKindExpressionContext context)
        {
            String sKind = null;


            if (context.DATAKIND() != null)
            {
                // The kind name is upper-cased before its marks are stripped. Keys in Kinds must
                // therefore be upper-case to be found, while field names are looked up with their
                // case unchanged.
                sKind = StripDataFieldKindQuoting(context.DATAKIND().GetText().ToUpper());
                // A missing row or an empty name skips the lookup without error.
                if (this.Row != null && sKind.Length > 0)
                {
                    // The name check comes only after a row is known, so an unknown kind is
                    // reported only when there is data to evaluate against.
                    if (this.Kinds.ContainsKey(sKind) == false)
                    {
                        throw new DataExprKindException(String.Format("Data Kind '{0}' was not found in the data.", sKind));
                    }
                    int metricIndex = this.Kinds[sKind];
                    // The kind maps to a column index, not a column name.
                    object val = this.Row[metricIndex];
                    // DBNull from the row is turned into an empty value so that IsNull and the
                    // null rules apply to it.
                    if (val == System.DBNull.Value)
                    {
                        return new DEValue(null);
                    }
                    else
                    {
                        return new DEValue(val);
                    }
                }
            }
            return new DEValue(null);
        }

        /// <summary>
        /// If the expression is a data field accessor, look up the field in 
        /// the data row and return its value. 
        /// </summary>
        /// <param name="context">
        /// An expression made up of a data field
        /// </param>
        /// <returns>
        /// If there is a data row available use it to look up the data field value and return it.  
        /// Otherwise return an empty expression value
        /// </returns>
        public override DEValue VisitDataFieldExpression(DataExprParser.DataFieldExpressionContext context)
        {
            String sField = null;

            if (context.DATAFIELD() != null)
            {
                sField = StripDataFieldKindQuoting(context.DATAFIELD().GetText());
                if (this.Row != null && sField.Length > 0)
                {
                    // The DataRow indexer throws ArgumentException when the column name is not in
                    // the table.
                    object val = this.Row[sField];
                    if (val == System.DBNull.Value)
                    {
                        return new DEValue(null);
                    }
                    else
                    {
                        return new DEValue(val);
                    }
                }
            }
            return new DEValue(null);
        }
        /// <summary>
        /// Strip off the field and kind tick marks to use in data lookups
        /// </summary>
        /// <param name="sFieldOrKind">The quoted field or kind name</param>
        /// <returns>The name without its surrounding marks, or an empty string</returns>
        private String StripDataFieldKindQuoting(String sFieldOrKind)
        {
            // A name of two characters or fewer holds nothing between its marks and yields an
            // empty string, which makes the caller skip the lookup.
            if (String.IsNullOrWhiteSpace(sFieldOrKind)==false && sFieldOrKind.Length > 2)
            {
                return sFieldOrKind.Substring(1, sFieldOrKind.Length - 2);
            }

            return "";
        }
        #endregion

        #region Value Constructors (Integer, Floating Point, Boolean, and String)

        /// <summary>
        /// Convert the context into an integer expression.
        /// </summary>
        /// <param name="context">An expression made up of integer constants.</param>
        /// <returns>Return an integer expression value.</returns>
        public override DEValue VisitIntExpression(DataExprParser.IntExpressionContext context)
        {
            try
            {
                // Integer literals that overflow Int32 are read again as Int64: 3000000000 becomes
                // an Int64.
                return new DEValue(Convert.ToInt32(context.GetText()));
            }
            catch (OverflowException)
            {
                return new DEValue(Convert.ToInt64(context.GetText()));
            }
        }
        /// <summary>
        /// Convert the context into an floating point double expression value.
        /// </summary>
        /// <param name="context">An expression made up of a double constants.</param>
        /// <returns>Return an floating point double expression value.</returns>
        public override DEValue VisitFloatExpression(DataExprParser.FloatExpressionContext context)
        {
            return new DEValue(Convert.ToDouble(context.GetText(), System.Globalization.CultureInfo.InvariantCulture));
        }
        /// <summary>
        /// Convert the context into an boolean expression value
        /// </summary>
        /// <param name="context">An expression made up of boolean constants.</param>
        /// <returns>Return an boolean expression value.</returns>
        public override DEValue VisitBoolExpression(DataExprParser.BoolExpressionContext context)
        {
            // Convert.ToBoolean accepts 'True' or 'False' in any letter case.
            return new DEValue(Convert.ToBoolean(context.GetText()));
        }
        /// <summary>
        /// Convert the context into an string expression value
        /// </summary>
        /// <param name="context">An expression made up of string constants.</param>
        /// <returns>Return an string expression value.</returns>
        public override DEValue VisitStringExpression(DataExprParser.StringExpressionContext context)
        {
            // The literal text still carries its delimiters, and the step below drops the first
            // and last characters.
            String sInput = context.GetText();

            // Remove the quotes from around the string 
            sInput = sInput.Substring(1, sInput.Length - 2);

            return new DEValue(sInput);
        }
        #endregion

        #region Parenthetical Expression and Negative Expression

        /// <summary>
        /// Evaluate an expression made up of an integer function.
        /// </summary>
        /// <param name="context">An expression containing an integer function.</param>
        /// <returns>Return the value of the integer function.</returns>
        public override DEValue VisitIntFuncExpression(DataExprParser.IntFuncExpressionContext context)
        {
            return this.Visit(context.intfunc());
        }

        /// <summary>
        /// Evaluate an expression made up of a double function.
        /// </summary>
        /// <param name="context">An expression containing a double function.</param>
        /// <returns>Return the value of the double function.</returns>
        public override DEValue VisitDblFuncExpression(DataExprParser.DblFuncExpressionContext context)
        {
            return this.Visit(context.dblfunc());
        }

        /// <summary>
        /// Evaluate an expression made up of a string function.
        /// </summary>
        /// <param name="context">An expression containing a string function.</param>
        /// <returns>Return the value of the string function.</returns>
        public override DEValue VisitStringFuncExpression(DataExprParser.StringFuncExpressionContext context)
        {
            return this.Visit(context.stringfunc());
        }

        /// <summary>
        /// Parenthesized expressions are processed by evaluating everything contained within the parenthesis
        /// and then returning the single result.
        /// </summary>
        /// <param name="context">An expression made up of a sub expression surrounded by parenthesis.</param>
        /// <returns>Return the value of the sub expression.</returns>
        public override DEValue VisitSubExpression(DataExprParser.SubExpressionContext context)
        {
            return this.Visit(context.expr());
        }

        /// <summary>
        /// This method returns the value of the negative value expression.  In
        /// order to create such a value properly, we have to determine the
        /// proper numeric data type that underlies the negative value 
        /// expression
        /// </summary>
        /// <param name="context">Represents a Negative Value Expression</param>
        /// <returns> 
        /// Returns the value that represents a negative value expression
        /// </returns>
        /// <exception cref="ExprInvalidOperator">
        /// Numeric operators cannot be used on non-numeric operands.
        /// </exception>
        public override DEValue VisitNegativeExpression(DataExprParser.NegativeExpressionContext context)
        {
            DEValue oRight = this.Visit(context.expr());

            // The checks run from narrowest to widest type so that negation keeps the operand's
            // type: -(5) stays Int32 and -(2.5) is a double.
            if (oRight.IsInt32())
            {
                return new DEValue(-oRight.ToInt32());
            }
            else if (oRight.IsInt64())
            {
                return new DEValue(-oRight.ToInt64());
            }
            else if (oRight.IsNumeric())
            {
                return new DEValue(-oRight.ToDouble());
            }
            else if (oRight.IsNull())
            {
                // A null operand is allowed only under ANSI nulls. Otherwise unary minus on null
                // throws.
                if (this.AnsiNull)
                {
                    return new DEValue(null);
                }
                else
                {
                    throw new ExprInvalidOperator("Operator '-' cannot be applied to a NULL operand");
                }
            }
            else
            {
                throw new ExprInvalidOperator("Operator '-' cannot be applied to an operand of type " + oRight.GetTypeString());
            }
        }
        #endregion

        #region Arithmetic Expression processing

        /// <summary>
        /// The Power Expression Evaluation
        /// </summary>
        /// <param name="context">This context represents the power expression comparison.</param>
        /// <returns>
        /// This value returns the results of evaluating a power expression.  
        /// This uses Math.Pow operators to determine power values.
        /// </returns>
        /// <exception cref="ExprInvalidOperator">
        /// Numeric operators cannot be applied to non-numeric operands.
        /// </exception>
        public override DEValue VisitPowerExpression(DataExprParser.PowerExpressionContext context)
        {
            DEValue oLeft = this.Visit(context.left);
            DEValue oRight = this.Visit(context.right);

            // Power always yields a double, even for integers: 2 ^ 3 = 8.0 and 4 ^ 0.5 = 2.0.
            if (oLeft.IsNumeric() && oRight.IsNumeric())
            {
                // ^ (power) binary operator
                return new DEValue(System.Math.Pow(oLeft.ToDouble(), oRight.ToDouble()));
            }
            else if (oLeft.IsNull() || oRight.IsNull())
            {
                // With ANSI nulls, any null operand gives null. Without them, null combined with a
                // number or with another null still gives null, and only null with a non-numeric
                // value throws.
                if (this.AnsiNull == true)
                {
                    return new DEValue(null);
                }
                else
                {
                    if (oLeft.IsNumeric() || oRight.IsNumeric())
                    {
                        return new DEValue(null);
                    }
                    else if (oLeft.IsNull() && oRight.IsNull())
                    {
                        return new DEValue(null);
                    }
                    else
                    {
                        throw new ExprInvalidOperator("Operator '^' cannot be applied to a NULL operand");
                    }
                }
            }
            else
            {
                throw new ExprInvalidOperator("Operator '^' cannot be applied to operands of type " + oLeft.GetTypeString() + " and " + oRight.GetTypeString());
            }
        }

        /// <summary>
        /// The Multiplication Expression Evaluation
        /// </summary>
        /// <param name="context">This context represents the multiplication expression.</param>
        /// <returns>This value returns the results of evaluating an expression with multiplication</returns>
        /// <exception cref="ExprSyntaxException">This exception is thrown when we have an unsupported math operator.</exception>
        public override DEValue VisitMultiplicationExpression(DataExprParser.MultiplicationExpressionContext context)
        {
            DEValue oLeft = this.Visit(context.left);
            DEValue oRight = this.Visit(context.right);
            // The operator is named by the token's text when it is a CommonToken, otherwise by the
            // token's type name. The switch below accepts both forms.
            String sOP = context.op is Antlr4.Runtime.CommonToken ?
                         (context.op as Antlr4.Runtime.CommonToken).Text : context.op.GetType().ToString();

            switch (sOP)
            {
                case "DataExprParser.MULTIPLY":
                case "*":
                    return this.MultiplyExpression(oLeft, oRight);
                case "DataExprParser.DIVIDE":
                case "/":
                    return this.DivideExpression(oLeft, oRight);
                case "DataExprParser.MODULUS":
                case "%":
                    return this.ModulusExpression(oLeft, oRight);
                default:
                    throw new ExprSyntaxException(String.Format("Unknown operator '{0}'", sOP));
            }
        }

        /// <summary>
        /// The Additive Expression Evaluation
        /// </summary>
        /// <param name="context">This context represents the additive expression.</param>
        /// <returns>This value returns the results of evaluating an expression with addition and subtraction</returns>
        /// <exception cref="ExprSyntaxException">This exception is thrown when we have an unsupported math operator.</exception>
        public override DEValue VisitAdditiveExpression(DataExprParser.AdditiveExpressionContext context)
        {
            DEValue oLeft = this.Visit(context.left);
            DEValue oRight = this.Visit(context.right);
            String sOP = context.op is Antlr4.Runtime.CommonToken ?
                         (context.op as Antlr4.Runtime.CommonToken).Text : context.op.GetType().ToString();

            switch (sOP)
            {
                case "DataExprParser.ADD":
                case "+":
                    return this.AddExpression(oLeft, oRight);
                case "DataExprParser.MINUS":
                case "-":
                    return this.SubtractExpression(oLeft, oRight);
                default:
                    throw new ExprSyntaxException(String.Format("Unknown operator '{0}'", sOP));
            }
        }

        /// <summary>
        /// This method multiplies two items left and right
        /// </summary>
        /// <param name="oLeft">The left hand operand</param>
        /// <param name="oRight">The right hand operand</param>
        /// <returns>The expression value result of performing the multiply</returns>
        /// <exception cref="ExprInvalidOperator">
        /// This exception is thrown if the operands cannot be used with the 
        /// operator (multiplication or division)
        /// </exception>
        public DEValue MultiplyExpression(DEValue oLeft, DEValue oRight)
        {
            if (oLeft.IsInt32() && oRight.IsInt32())
            {
                // Both Int32 operands are widened to Int64 first, so the product is exact. For
                // example, 50000 * 50000 = 2,500,000,000 exceeds Int32.MaxValue and stays Int64,
                // while 300 * 200 = 60000 comes back as Int32.
                return ConvertToInt32IfPossible(oLeft.ToInt64() * oRight.ToInt64());
            }
            else if (oLeft.IsInteger() && oRight.IsInteger())
            {
                // Int32 times Int64, or Int64 times Int64, stays in Int64 and is not narrowed
                // back.
                return new DEValue(oLeft.ToInt64() * oRight.ToInt64());
            }
            else if (oLeft.IsNumeric() && oRight.IsNumeric())
            {
                // Mixed or floating operands are multiplied as decimal and then converted to
                // double, so 0.1 * 3 gives exactly 0.3 before the conversion. A value outside the
                // decimal range makes the conversion throw OverflowException.
                return new DEValue(Convert.ToDouble(oLeft.ToDecimal() * oRight.ToDecimal()));
            }
            else if (oLeft.IsNull() || oRight.IsNull())
            {
                if (this.AnsiNull == true)
                {
                    return new DEValue(null);
                }
                else
                {
                    if (oLeft.IsNumeric() || oRight.IsNumeric())
                    {
                        return new DEValue(null);
                    }
                    else if (oLeft.IsNull() && oRight.IsNull())
                    {
                        return new DEValue(null);
                    }
                    else
                    {
                        throw new ExprInvalidOperator("Operator '*' cannot be applied to a NULL operand");
                    }
                }
            }
            else
            {
                throw new ExprInvalidOperator("Operator '*' cannot be applied to operands of type " + oLeft.GetTypeString() + " and " + oRight.GetTypeString());
            }
        }

        /// <summary>
        /// This method divides two items left and right
        /// </summary>
        /// <param name="oLeft">The left hand operand</param>
        /// <param name="oRight">The right hand operand</param>
        /// <returns>The expression value result of performing the divide</returns>
        /// <exception cref="ExprInvalidOperator">
        /// This exception is thrown if the operands cannot be used with the 
        /// operator (multiplication or division)
        /// </exception>
        public DEValue DivideExpression(DEValue oLeft, DEValue oRight)
        {
            if (oLeft.IsNumeric() && oRight.IsNumeric())
            {
                // Division always yields a double, even for two integers: 7 / 2 = 3.5. Dividing by
                // zero throws DivideByZeroException from the decimal division.
                return new DEValue(Convert.ToDouble(oLeft.ToDecimal() / oRight.ToDecimal()));
            }
            else if (oLeft.IsNull() || oRight.IsNull())
            {
                if (this.AnsiNull == true)
                {
                    return new DEValue(null);
                }
                else
                {
                    if (oLeft.IsNumeric() || oRight.IsNumeric())
                    {
                        return new DEValue(null);
                    }
                    else if (oLeft.IsNull() && oRight.IsNull())
                    {
                        return new DEValue(null);
                    }
                    else
                    {
                        throw new ExprInvalidOperator("Operator '/' cannot be applied to a NULL operand");
                    }
                }
            }
            else
            {
                throw new ExprInvalidOperator("Operator '/' cannot be applied to operands of type " + oLeft.GetTypeString() + " and " + oRight.GetTypeString());
            }
        }

        /// <summary>
        /// This method computes the modulus of the left and right operands.
        /// </summary>
        /// <param name="oLeft">The left hand operand</param>
        /// <param name="oRight">The right hand operand</param>
        /// <returns>The expression value result of performing the modulus</returns>
        /// <exception cref="ExprInvalidOperator">
        /// This exception is thrown if the operands cannot be used with the 
        /// operator (Modulus)
        /// </exception>
        public DEValue ModulusExpression(DEValue oLeft, DEValue oRight)
        {
            if (oLeft.IsNumeric() && oRight.IsNumeric())
            {
                // Modulus is computed in decimal and returned as double. The sign follows the
                // dividend: -7 % 3 = -1 and 7.5 % 2 = 1.5.
                return new DEValue(Convert.ToDouble(oLeft.ToDecimal() % oRight.ToDecimal()));
            }
            else if (oLeft.IsNull() || oRight.IsNull())
            {
                if (this.AnsiNull == true)
                {
                    return new DEValue(null);
                }
                else
                {
                    if (oLeft.IsNumeric() || oRight.IsNumeric())
                    {
                        return new DEValue(null);
                    }
                    else if (oLeft.IsNull() && oRight.IsNull())
                    {
                        return new DEValue(null);
                    }
                    else
                    {
                        throw new ExprInvalidOperator("Operator '%' cannot be applied to a NULL operand");
                    }
                }
            }
            else
            {
                throw new ExprInvalidOperator("Operator '%' cannot be applied to operands of type " + oLeft.GetTypeString() + " and " + oRight.GetTypeString());
            }
        }

        /// <summary>
        /// This method adds items left and right
        /// </summary>
        /// <param name="oLeft">The left hand operand</param>
        /// <param name="oRight">The right hand operand</param>
        /// <returns>The expression value result of performing the addition</returns>
        /// <exception cref="ExprInvalidOperator">
        /// This exception is thrown if the operands cannot be used with the 
        /// operator (Addition or Subtraction)
        /// </exception>
        public DEValue AddExpression(DEValue oLeft, DEValue oRight)
        {
            if (oLeft.IsInt32() && oRight.IsInt32())
            {
                // Int32 + Int32 is done in Int64 and narrowed when it fits, so 2147483647 + 1
                // returns the Int64 2147483648.
                return ConvertToInt32IfPossible(oLeft.ToInt64() + oRight.ToInt64());
            }
            else if (oLeft.IsInteger() && oRight.IsInteger())
            {
                return new DEValue(oLeft.ToInt64() + oRight.ToInt64());
            }
            else if (oLeft.IsNumeric() && oRight.IsNumeric())
            {
                // Unlike multiply and divide, mixed or floating addition is done directly in
                // double, so 0.1 + 0.2 keeps double rounding.
                return new DEValue(oLeft.ToDouble() + oRight.ToDouble());
            }
            else if (oLeft.IsString() && oRight.IsString())
            {
                // Concatenation happens only when both sides are strings. 'a' + 1 falls through to
                // the type error below.
                return new DEValue(oLeft.ToString() + oRight.ToString());
            }
            else if (oLeft.IsNull() || oRight.IsNull())
            {
                if (this.AnsiNull == true)
                {
                    return new DEValue(null);
                }
                else
                {
                    // This branch is reached only without ANSI nulls. Null with a number gives
                    // null, and null with a string acts as an empty string, so NULL + 'abc' =
                    // 'abc'.
                    if (oLeft.IsNumeric() || oRight.IsNumeric())
                    {
                        return new DEValue(null);
                    }
                    else if (oLeft.IsString())
                    {
                        return oLeft;
                    }
                    else if (oRight.IsString())
                    {
                        return oRight;
                    }
                    else if (oLeft.IsNull() && oRight.IsNull())
                    {
                        return new DEValue(null);
                    }
                    else
                    {
                        throw new ExprInvalidOperator("Operator '+' cannot be applied to a NULL operand");
                    }
                }
            }
            else
            {
                throw new ExprInvalidOperator("Operator '+' cannot be applied to operands of type " + oLeft.GetTypeString() + " and " + oRight.GetTypeString());
            }
        }


        /// <summary>
        /// This method subtracts items left and right
        /// </summary>
        /// <param name="oLeft">The left hand operand</param>
        /// <param name="oRight">The right hand operand</param>
        /// <returns>The expression value result of performing the subtraction</returns>
        /// <exception cref="ExprInvalidOperator">
        /// This exception is thrown if the operands cannot be used with the 
        /// operator (Addition or Subtraction)
        /// </exception>
        public DEValue SubtractExpression(DEValue oLeft, DEValue oRight)
        {
            if (oLeft.IsInt32() && oRight.IsInt32())
            {
                // Int32 - Int32 is done in Int64 and narrowed when it fits: -2147483648 - 1
                // returns an Int64.
                return ConvertToInt32IfPossible(oLeft.ToInt64() - oRight.ToInt64());
            }
            else if (oLeft.IsInteger() && oRight.IsInteger())
            {
                return new DEValue(oLeft.ToInt64() - oRight.ToInt64());
            }
            else if (oLeft.IsNumeric() && oRight.IsNumeric())
            {
                return new DEValue(oLeft.ToDouble() - oRight.ToDouble());
            }
            else if (oLeft.IsNull() || oRight.IsNull())
            {
                if (this.AnsiNull == true)
                {
                    return new DEValue(null);
                }
                else
                {
                    if (oLeft.IsNumeric() || oRight.IsNumeric())
                    {
                        return new DEValue(null);
                    }
                    else if (oLeft.IsNull() && oRight.IsNull())
                    {
                        return new DEValue(null);
                    }
                    else
                    {
                        throw new ExprInvalidOperator("Operator '-' cannot be applied to a NULL operand");
                    }
                }
            }
            else
            {
                throw new ExprInvalidOperator("Operator '-' cannot be applied to operands of type " + oLeft.GetTypeString() + " and " + oRight.GetTypeString());
            }
        }

        /// <summary>
        /// If the expression as an Int64 is within the range of Int32 then return
        /// the expression as an Int32 because it is a "small integer"
        /// </summary>
        /// <param name="val">this is the value to be converted if possible</param>
        /// <returns> 
        /// Returns an Int64 or Int32 expression value depending on the 
        /// magnitude of the number.
        /// </returns>
        private static DEValue ConvertToInt32IfPossible(System.Int64 val)
        {
            // Narrow to Int32 only inside its range, so small results stay the narrow type that
            // the Int32 checks elsewhere expect.
            if (val >= Int32.MinValue
                && val <= Int32.MaxValue)
            {
                return new DEValue(Convert.ToInt32(val));
            }
            else
            {
                return new DEValue(val);
            }
        }
        #endregion

        #region Relational Operators (>=,<=,>,<,=,<>)

        /// <summary>
        /// This method evaluates a greater than or equal expression
        /// </summary>
        /// <param name="context">This context represents an greater than or equal expression.</param>
        /// <returns> 
        /// This value returns the results of evaluating and expression with a greater than or equal operator.
        /// </returns>
        /// <exception cref="ExprInvalidOperator">
        /// Greater/Less than and equals operators are not valid for non-numeric types
        /// </exception>
        public override DEValue VisitGteExpression(DataExprParser.GteExpressionContext context)
        {
            DEValue oLeft = this.Visit(context.left);
            DEValue oRight = this.Visit(context.right);

            // Comparisons use the narrowest type both sides share. Int32 with Int64 is compared as
            // Int64, and an integer with a floating value is compared as double.
            if (oLeft.IsInt32() && oRight.IsInt32())
            {
                return new DEValue(oLeft.ToInt32() >= oRight.ToInt32());
            }
            else if (oLeft.IsInteger() && oRight.IsInteger())
            {
                return new DEValue(oLeft.ToInt64() >= oRight.ToInt64());
            }
            else if (oLeft.IsNumeric() && oRight.IsNumeric())
            {
                return new DEValue(oLeft.ToDouble() >= oRight.ToDouble());
            }
            else if (oLeft.IsString() && oRight.IsString())
            {
                // String.CompareTo is culture-sensitive, so ordering follows the current culture
                // rather than ordinal character codes.
                return new DEValue(oLeft.ToString().CompareTo(oRight.ToString()) >= 0);
            }
            else if (oLeft.IsNull() || oRight.IsNull())
            {
                if (this.AnsiNull == true)
                {
                    return new DEValue(null);
                }
                else
                {
                    // Without ANSI nulls, any comparison with null is false. This includes NULL =
                    // NULL and also NULL <> 1 in the inequality test.
                    return new DEValue(false);
                }
            }
            else
            {
                throw new ExprInvalidOperator("Operator '>=' cannot be applied to operands of type " + oLeft.GetTypeString() + " and " + oRight.GetTypeString());
            }
        }

        /// <summary>
        /// This method evaluates a less than or equal expression
        /// </summary>
        /// <param name="context">This context represents an less than or equal expression.</param>
        /// <returns> 
        /// This value returns the results of evaluating and expression with a less than or equal operator.
        /// </returns>
        /// <exception cref="ExprInvalidOperator">
        /// Greater/Less than and equals operators are not valid for non-numeric types
        /// </exception>
        public override DEValue VisitLteExpression(DataExprParser.LteExpressionContext context)
        {
            DEValue oLeft = this.Visit(context.left);
            DEValue oRight = this.Visit(context.right);

            if (oLeft.IsInt32() && oRight.IsInt32())
            {
                return new DEValue(oLeft.ToInt32() <= oRight.ToInt32());
            }
            else if (oLeft.IsInteger() && oRight.IsInteger())
            {
                return new DEValue(oLeft.ToInt64() <= oRight.ToInt64());
            }
            else if (oLeft.IsNumeric() && oRight.IsNumeric())
            {
                return new DEValue(oLeft.ToDouble() <= oRight.ToDouble());
            }
            else if (oLeft.IsString() && oRight.IsString())
            {
                return new DEValue(oLeft.ToString().CompareTo(oRight.ToString()) <= 0);
            }
            else if (oLeft.IsNull() || oRight.IsNull())
            {
                if (this.AnsiNull == true)
                {
                    return new DEValue(null);
                }
                else
                {
                    return new DEValue(false);
                }
            }
            else
            {
                throw new ExprInvalidOperator("Operator '<=' cannot be applied to operands of type " + oLeft.GetTypeString() + " and " + oRight.GetTypeString());
            }
        }

        /// <summary>
        /// This method evaluates a greater than expression
        /// </summary>
        /// <param name="context">This context represents an greater than expression.</param>
        /// <returns> 
        /// This value returns the results of evaluating and expression with a greater than operator.
        /// </returns>
        /// <exception cref="ExprInvalidOperator">
        /// Greater/Less than and equals operators are not valid for non-numeric types
        /// </exception>
        public override DEValue VisitGtExpression(DataExprParser.GtExpressionContext context)
        {
            DEValue oLeft = this.Visit(context.left);
            DEValue oRight = this.Visit(context.right);

            if (oLeft.IsInt32() && oRight.IsInt32())
            {
                return new DEValue(oLeft.ToInt32() > oRight.ToInt32());
            }
            else if (oLeft.IsInteger() && oRight.IsInteger())
            {
                return new DEValue(oLeft.ToInt64() > oRight.ToInt64());
            }
            else if (oLeft.IsNumeric() && oRight.IsNumeric())
            {
                return new DEValue(oLeft.ToDouble() > oRight.ToDouble());
            }
            else if (oLeft.IsString() && oRight.IsString())
            {
                return new DEValue(oLeft.ToString().CompareTo(oRight.ToString()) > 0);
            }
            else if (oLeft.IsNull() || oRight.IsNull())
            {
                if (this.AnsiNull == true)
                {
                    return new DEValue(null);
                }
                else
                {
                    return new DEValue(false);
                }
            }
            else
            {
                throw new ExprInvalidOperator("Operator '>' cannot be applied to operands of type " + oLeft.GetTypeString() + " and " + oRight.GetTypeString());
            }
        }

        /// <summary>
        /// This method evaluates a less than expression
        /// </summary>
        /// <param name="context">This context represents an less than expression.</param>
        /// <returns> 
        /// This value returns the results of evaluating and expression with a less than operator.
        /// </returns>
        /// <exception cref="ExprInvalidOperator">
        /// Greater/Less than and equals operators are not valid for non-numeric types
        /// </exception>
        public override DEValue VisitLtExpression(DataExprParser.LtExpressionContext context)
        {
            DEValue oLeft = this.Visit(context.left);
            DEValue oRight = this.Visit(context.right);

            if (oLeft.IsInt32() && oRight.IsInt32())
            {
                return new DEValue(oLeft.ToInt32() < oRight.ToInt32());
            }
            else if (oLeft.IsInteger() && oRight.IsInteger())
            {
                return new DEValue(oLeft.ToInt64() < oRight.ToInt64());
            }
            else if (oLeft.IsNumeric() && oRight.IsNumeric())
            {
                return new DEValue(oLeft.ToDouble() < oRight.ToDouble());
            }
            else if (oLeft.IsString() && oRight.IsString())
            {
                return new DEValue(oLeft.ToString().CompareTo(oRight.ToString()) < 0);
            }
            else if (oLeft.IsNull() || oRight.IsNull())
            {
                if (this.AnsiNull == true)
                {
                    return new DEValue(null);
                }
                else
                {
                    return new DEValue(false);
                }
            }
            else
            {
                throw new ExprInvalidOperator("Operator '<' cannot be applied to operands of type " + oLeft.GetTypeString() + " and " + oRight.GetTypeString());
            }
        }

        /// <summary>
        /// This method evaluates a equality expression
        /// </summary>
        /// <param name="context">This context represents an equality expression.</param>
        /// <returns> 
        /// This value returns the results of evaluating and expression with an equality operator.
        /// </returns>
        /// <exception cref="ExprInvalidOperator">
        /// Equality/Inequality operators are not valid for non-primitive data types.
        /// </exception>
        public override DEValue VisitEqExpression(DataExprParser.EqExpressionContext context)
        {
            DEValue oLeft = this.Visit(context.left);
            DEValue oRight = this.Visit(context.right);

            if (oLeft.IsInt32() && oRight.IsInt32())
            {
                return new DEValue(oLeft.ToInt32() == oRight.ToInt32());
            }
            else if (oLeft.IsInteger() && oRight.IsInteger())
            {
                return new DEValue(oLeft.ToInt64() == oRight.ToInt64());
            }
            else if (oLeft.IsNumeric() && oRight.IsNumeric())
            {
                return new DEValue(oLeft.ToDouble() == oRight.ToDouble());
            }
            else if (oLeft.IsString() && oRight.IsString())
            {
                // Equality uses the same culture-sensitive comparison as ordering, so two strings
                // that the culture treats as equal compare as equal.
                return new DEValue(oLeft.ToString().CompareTo(oRight.ToString()) == 0);
            }
            else if (oLeft.IsBoolean() && oRight.IsBoolean())
            {
                return new DEValue(oLeft.ToBoolean() == oRight.ToBoolean());
            }
            else if (oLeft.IsNull() || oRight.IsNull())
            {
                if (this.AnsiNull == true)
                {
                    return new DEValue(null);
                }
                else
                {
                    return new DEValue(false);
                }
            }
            else
            {
                throw new ExprInvalidOperator("Operator '=' cannot be applied to operands of type " + oLeft.GetTypeString() + " and " + oRight.GetTypeString());
            }
        }

        /// <summary>
        /// This method evaluates a inequality expression
        /// </summary>
        /// <param name="context">This context represents an inequality expression.</param>
        /// <returns> 
        /// This value returns the results of evaluating and expression with an inequality operator.
        /// </returns>
        /// <exception cref="ExprInvalidOperator">
        /// Equality/Inequality operators are not valid for non-primitive data types.
        /// </exception>
        public override DEValue VisitNeqExpression(DataExprParser.NeqExpressionContext context)
        {
            DEValue oLeft = this.Visit(context.left);
            DEValue oRight = this.Visit(context.right);

            if (oLeft.IsInt32() && oRight.IsInt32())
            {
                return new DEValue(!(oLeft.ToInt32() == oRight.ToInt32()));
            }
            else if (oLeft.IsInteger() && oRight.IsInteger())
            {
                return new DEValue(!(oLeft.ToInt64() == oRight.ToInt64()));
            }
            else if (oLeft.IsNumeric() && oRight.IsNumeric())
            {
                return new DEValue(!(oLeft.ToDouble() == oRight.ToDouble()));
            }
            else if (oLeft.IsString() && oRight.IsString())
            {
                return new DEValue(oLeft.ToString().CompareTo(oRight.ToString()) != 0);
            }
            else if (oLeft.IsBoolean() && oRight.IsBoolean())
            {
                return new DEValue(!(oLeft.ToBoolean() == oRight.ToBoolean()));
            }
            else if (oLeft.IsNull() || oRight.IsNull())
            {
                if (this.AnsiNull == true)
                {
                    return new DEValue(null);
                }
                else
                {
                    // Without ANSI nulls, '<>' with a null operand is also false, not true.
                    return new DEValue(false);
                }
            }
            else
            {
                throw new ExprInvalidOperator("Operator '<>' cannot be applied to operands of type " + oLeft.GetTypeString() + " and " + oRight.GetTypeString());
            }
        }
        #endregion

        #region And, Or, Not and Is Expression

        /// <summary>
        /// This method evaluates an and expression
        /// </summary>
        /// <param name="context">This context represents an and expression.</param>
        /// <returns>This value returns the results of evaluating and expression with an and operator.</returns>
        /// <exception cref="ExprInvalidOperator">
        /// And operator can only be applied to Boolean types and Null values.
        /// </exception>
        public override DEValue VisitAndExpression(DataExprParser.AndExpressionContext context)
        {
            DEValue oLeft = this.Visit(context.left);
            DEValue oRight = this.Visit(context.right);

            // AND and OR follow three-valued logic whatever AnsiNull is set to.
            if (oLeft.IsBoolean() && oRight.IsBoolean())
            {
                return new DEValue(oLeft.ToBoolean() && oRight.ToBoolean());
            }
            else if (oLeft.IsNull() || oRight.IsNull())
            {
                // FALSE AND NULL is FALSE because the result cannot become true. TRUE AND NULL is
                // NULL because the result depends on the unknown side.
                if (oLeft.IsBoolean() == true)
                {
                    if (oLeft.ToBoolean() == true)
                    {
                        return new DEValue(null);
                    }
                    else
                    {
                        return oLeft;
                    }
                }
                else if (oRight.IsBoolean() == true)
                {
                    if (oRight.ToBoolean() == true)
                    {
                        return new DEValue(null);
                    }
                    else
                    {
                        return oRight;
                    }
                }
                else if (oLeft.IsNull() && oRight.IsNull())
                {
                    return new DEValue(null);
                }
                else
                {
                    throw new ExprInvalidOperator("Operator 'AND' cannot be applied to a NULL operand");
                }
            }
            else
            {
                throw new ExprInvalidOperator("Operator 'AND' cannot be applied to operands of type " + oLeft.GetTypeString() + " and " + oRight.GetTypeString());
            }
        }

        /// <summary>
        /// This method evaluates an or expression
        /// </summary>
        /// <param name="context">This context represents an or expression.</param>
        /// <returns>This value returns the results of evaluating and expression with an or operator.</returns>
        /// <exception cref="ExprInvalidOperator">
        /// Or operator can only be applied to Boolean types and Null values.
        /// </exception>
        public override DEValue VisitOrExpression(DataExprParser.OrExpressionContext context)
        {
            DEValue oLeft = this.Visit(context.left);
            DEValue oRight = this.Visit(context.right);

            if (oLeft.IsBoolean() && oRight.IsBoolean())
            {
                return new DEValue(oLeft.ToBoolean() || oRight.ToBoolean());
            }
            else if (oLeft.IsNull() || oRight.IsNull())
            {
                // TRUE OR NULL is TRUE, and FALSE OR NULL is NULL.
                if (oLeft.IsBoolean() == true)
                {
                    if (oLeft.ToBoolean() == true)
                    {
                        return oLeft;
                    }
                    else
                    {
                        return new DEValue(null);
                    }
                }
                else if (oRight.IsBoolean() == true)
                {
                    if (oRight.ToBoolean() == true)
                    {
                        return oRight;
                    }
                    else
                    {
                        return new DEValue(null);
                    }
                }
                else if (oLeft.IsNull() && oRight.IsNull())
                {
                    return new DEValue(null);
                }
                else
                {
                    throw new ExprInvalidOperator("Operator 'OR' cannot be applied to a NULL operand");
                }
            }
            else
            {
                throw new ExprInvalidOperator("Operator 'OR' cannot be applied to operands of type " + oLeft.GetTypeString() + " and " + oRight.GetTypeString());
            }
        }

        /// <summary>
        /// This method evaluates an not expression
        /// </summary>
        /// <param name="context">This context represents an not expression.</param>
        /// <returns>This value returns the results of evaluating and expression with an not operator.</returns>
        /// <exception cref="ExprInvalidOperator">
        /// Not operator can only be applied to Boolean types and Null values.
        /// </exception>
        public override DEValue VisitNotExpression(DataExprParser.NotExpressionContext context)
        {
            DEValue oRight = this.Visit(context.expr());

            if (oRight.IsBoolean())
            {
                return new DEValue(!oRight.ToBoolean());
            }
            else if (oRight.IsNull())
            {
                // NOT NULL is NULL whatever AnsiNull is set to.
                return new DEValue(null);
            }
            else
            {
                throw new ExprInvalidOperator("Operator 'NOT' cannot be applied to an operand of type " + oRight.GetTypeString());
            }
        }

        /// <summary>
        /// This method evaluates an is null expression
        /// </summary>
        /// <param name="context">This context represents an is null expression.</param>
        /// <returns>This value returns the boolean expression value for the expression.</returns>
        public override DEValue VisitIsNullExpression(DataExprParser.IsNullExpressionContext context)
        {
            // IS NULL always yields a boolean, never null, so it can be used to test for missing
            // values under ANSI nulls.
            return new DEValue(this.Visit(context.expr()).IsNull());
        }

        /// <summary>
        /// This method evaluates an is not null expression
        /// </summary>
        /// <param name="context">This context represents an is not null expression.</param>
        /// <returns>This value returns the boolean expression value for the expression.</returns>
        public override DEValue VisitIsNotNullExpression(DataExprParser.IsNotNullExpressionContext context)
        {
            return new DEValue(!this.Visit(context.expr()).IsNull());
        }
        #endregion

        #region String Function Expressions

        /// <summary>
        /// This method evaluates an left function
        /// </summary>
        /// <param name="context">This context represents an left function.</param>
        /// <returns>This value returns the string the value of the selection.</returns>
        /// <exception cref="ExprSyntaxException">Left function requires a numeric length</exception>
        /// <exception cref="ExprSyntaxException">Left function requires a non-null string</exception>
        public override DEValue VisitLeftfunc(DataExprParser.LeftfuncContext context)
        {
            DEValue oLen = this.Visit(context.length);
            int iLen;

            // The length is checked and floored before the source is evaluated, so a length below
            // 1 returns '' even when the source is null.
            if (!oLen.IsNumeric())
            {
                throw new ExprSyntaxException("Invalid parameter");
            }
            else
            {
                // A fractional length is floored, so LEFT('ABCD', 2.9) = 'AB'.
                iLen = oLen.IsInt32() ?
                       oLen.ToInt32() :
                       Convert.ToInt32(Math.Floor(oLen.ToDouble()));
                if (iLen < 1)
                {
                    return new DEValue("");
                }
            }

            DEValue oVal = this.Visit(context.source);
            if (oVal.IsNull())
            {
                if (this.AnsiNull)
                {
                    return new DEValue(null);
                }
                else
                {
                    throw new ExprSyntaxException("Invalid parameter");
                }
            }

            // Non-string sources are used through their string form.
            String sSource = oVal.ToString();
            if (iLen > sSource.Length)
            {
                // When the length exceeds the text, the original value is returned unchanged and
                // keeps its own type.
                return oVal;
            }
            else
            {
                return new DEValue(sSource.Substring(0, iLen));
            }
        }

        /// <summary>
        /// This method evaluates an right function
        /// </summary>
        /// <param name="context">This context represents an right function.</param>
        /// <returns>This value returns the string the value of the selection.</returns>
        /// <exception cref="ExprSyntaxException">Right function requires a numeric length</exception>
        /// <exception cref="ExprSyntaxException">Right function requires a non-null string</exception>
        public override DEValue VisitRightfunc(DataExprParser.RightfuncContext context)
        {
            DEValue oLen = this.Visit(context.length);
            int iLen;

            if (!oLen.IsNumeric())
            {
                throw new ExprSyntaxException("Invalid parameter");
            }
            else
            {
                // A fractional length is floored the same way as in LEFT.
                iLen = GetParamFloor(oLen);
                if (iLen < 1)
                {
                    return new DEValue("");
                }
            }

            DEValue oVal = this.Visit(context.source);
            if (oVal.IsNull())
            {
                if (this.AnsiNull)
                {
                    return new DEValue(null);
                }
                else
                {
                    throw new ExprSyntaxException("Invalid parameter");
                }
            }

            String sSource = oVal.ToString();
            if (iLen > sSource.Length)
            {
                return oVal;
            }
            else
            {
                // This keeps the last iLen characters: RIGHT('ABCD', 2) = 'CD'.
                return new DEValue(sSource.Substring(sSource.Length - iLen));
            }
        }

        /// <summary>
        /// This method evaluates an substring function
        /// </summary>
        /// <param name="context">This context represents an substring function.</param>
        /// <returns>This value returns the string the value of the selection.</returns>
        /// <exception cref="ExprSyntaxException">Substring function requires a numeric length</exception>
        /// <exception cref="ExprSyntaxException">Substring function requires a non-null string</exception>
        public override DEValue VisitSubstrfunc(DataExprParser.SubstrfuncContext context)
        {
            DEValue oInput = this.Visit(context.source);
            DEValue oStart = this.Visit(context.start);
            DEValue oLen = this.Visit(context.length);
            int iLen;

            // Only the length is checked here. The start position is validated in Substrfunc.
            if (!oLen.IsNumeric())
            {
                throw new ExprSyntaxException("Invalid parameter");
            }
            else
            {
                // Length parameters with floating point values will be floored.
                // i.e. 'ABCD'.SUBSTRING(2, 2.7) = 'BC' 
                iLen = GetParamFloor(oLen);
                if (iLen < 1)
                {
                    return new DEValue("");
                }
            }

            return this.Substrfunc(oInput, oStart, iLen);
        }

        /// <summary>
        /// This method evaluates an substring2 function
        /// </summary>
        /// <param name="context">This context represents an substring2 function.</param>
        /// <returns>This value returns the string the value of the selection.</returns>
        public override DEValue VisitSubstrfunc2([NotNull] DataExprParser.Substrfunc2Context context)
        {
            DEValue oInput = this.Visit(context.source);
            DEValue oStart = this.Visit(context.start);

            // -1 asks Substrfunc for the rest of the string from the start position.
            return this.Substrfunc(oInput, oStart, -1);
        }

        /// <summary>
        /// This method evaluates an substring function
        /// </summary>
        /// <param name="oInput">This is the string to select from.</param>
        /// <param name="oStart">The location to start</param>
        /// <param name="iLength">The number of characters to select.  Use -1 if you want the rest of the string</param>
        /// <returns>This value returns the string the value of the selection.</returns>
        /// <exception cref="ExprSyntaxException">Substring function requires a numeric start parameter</exception>
        /// <exception cref="ExprSyntaxException">Substring function requires a non-null string</exception>
        private DEValue Substrfunc(DEValue oInput, DEValue oStart, int iLength)
        {
            int iStart;

            if (!oStart.IsNumeric())
            {
                throw new ExprSyntaxException("Invalid parameter");
            }
            else
            {
                // Start parameters with floating point values will be floored.
                // i.e. 'ABCD'.SUBSTRING(2.7, 2) = 'BC' 
                iStart = GetParamFloor(oStart);
                // Start is 1-based, and a start below 1 yields '' rather than an error.
                if (iStart < 1)
                {
                    return new DEValue("");
                }
            }

            if (oInput.IsNull())
            {
                if (this.AnsiNull)
                {
                    return new DEValue(null);
                }
                else
                {
                    throw new ExprSyntaxException("Invalid parameter");
                }
            }

            String sSource = oInput.ToString();
            // A start past the end yields '': SUBSTRING('ABCD', 5, 1) = ''.
            if (iStart > sSource.Length)
            {
                // if the input is valid, then return empty string
                return new DEValue("");
            }
            else
            {
                if (iLength < 0)
                {
                    // -1 to grab the rest of the string
                    return new DEValue(sSource.Substring(iStart - 1));
                }
                else
                {
                    // A length running past the end is clipped to the remaining text:
                    // SUBSTRING('ABCD', 3, 5) = 'CD'.
                    if (iLength > (sSource.Length - (iStart - 1)))
                    {
                        return new DEValue(sSource.Substring(iStart - 1));
                    }
                    else
                    {
                        // The 1-based start is converted to the zero-based index:
                        // SUBSTRING('ABCD', 2, 2) takes index 1 for 2 characters, giving 'BC'.
                        return new DEValue(sSource.Substring(iStart - 1, iLength));
                    }
                }
            }
        }

        /// <summary>
        /// This method evaluates an instring function
        /// </summary>
        /// <param name="context">This context represents an instring function.</param>
        /// <returns>This value returns the numeric position of the string within another string</returns>
        /// <exception cref="ExprSyntaxException">
        /// Instring function requires a numeric start parameter
        /// </exception>
        /// <exception cref="ExprSyntaxException">Instring function requires a non-null source string</exception>
        /// <exception cref="ExprSyntaxException">
        /// Instring function requires a non-null search string
        /// </exception>
        public override DEValue VisitInstrfunc(DataExprParser.InstrfuncContext context)
        {
            // The start is floored but has no range check here, and it is passed straight on as
            // the search position.
            DEValue oISt = this.Visit(context.start);
            int iSt;
            if (!oISt.IsNumeric())
            {
                throw new ExprSyntaxException("Invalid parameter");
            }
            else
            {
                // Start parameters with floating point values will be floored.
                // i.e. 'ABCD'.INSTR(2.7, 'DC') = 3 
                iSt = GetParamFloor(oISt);
            }

            DEValue oSearchFor = this.Visit(context.searchfor);
            DEValue oSearchWithin = this.Visit(context.searchwithin);

            return this.Atfunc(oSearchFor, oSearchWithin, iSt);
        }

        /// <summary>
        /// This method evaluates an at function
        /// </summary>
        /// <param name="context">This context represents an at function.</param>
        /// <returns>
        /// This value returns the numeric position of the nth occurence of the 
        /// search string within another string.
        /// </returns>
        /// <exception cref="ExprSyntaxException">
        /// At function requires a numeric occurrence parameter greater than 
        /// zero.
        /// </exception>
        /// <exception cref="ExprSyntaxException">
        /// At function requires a non-null source string
        /// </exception>
        /// <exception cref="ExprSyntaxException">
        /// At function requires a non-null search string
        /// </exception>
        public override DEValue VisitAtfunc([NotNull] DataExprParser.AtfuncContext context)
        {
            DEValue oSearchFor = this.Visit(context.searchfor);
            DEValue oSearchWithin = this.Visit(context.searchwithin);
            DEValue oOcc = this.Visit(context.occurrence);
            int iOcc;

            // A null occurrence gives null under ANSI nulls and throws otherwise. A numeric
            // occurrence is floored and must be 1 or more.
            if (oOcc.IsNull())
            {
                if (this.AnsiNull)
                {
                    return new DEValue(null);
                }
                else
                {
                    throw new ExprSyntaxException("Invalid parameter");
                }
            }
            else if (oOcc.IsNumeric())
            {
                iOcc = GetParamFloor(oOcc);
                if (iOcc < 1)
                {
                    throw new ExprSyntaxException("Invalid parameter");
                }
            }
            else
            {
                throw new ExprSyntaxException("Invalid parameter");
            }

            // iFoundCount counts the matches found so far. iLastFoundAt holds the 1-based position of
            // the latest match, and 0 means the search has not started, so the first search begins
            // at position 1.
            int iFoundCount = 0;
            int iLastFoundAt = 0;
            bool bReturn = false;
            DEValue oResult = null;

            while (bReturn == false)
            {
                // Each pass searches again from one past the previous match, so overlapping
                // matches are counted. For example, searching 'AA' in 'AAAA' finds positions 1, 2
                // and 3, so occurrence 2 returns 2.
                oResult = this.Atfunc(oSearchFor, oSearchWithin, iLastFoundAt + 1);
                if (oResult.ToInt32() > 0)
                {
                    iFoundCount++;
                    iLastFoundAt = oResult.ToInt32();
                }
                else
                {
                    // if there are less than n items, then return zero
                    bReturn = true;
                }
                // The loop ends when the nth match is found or when a search returns 0. When fewer
                // than n matches exist, the 0 from the failed search is the result.
                if (iFoundCount == iOcc)
                {
                    // if we have found the nth item, then return
                    bReturn = true;
                }
            }
            return oResult;
        }

        /// <summary>
        /// This method evaluates an at function
        /// </summary>
        /// <param name="context">This context represents an at function.</param>
        /// <returns>This value returns the numeric position of the first occurence of the string within another string.</returns>
        public override DEValue VisitAtfunc2([NotNull] DataExprParser.Atfunc2Context context)
        {
            DEValue oSearchFor = this.Visit(context.searchfor);
            DEValue oSearchWithin = this.Visit(context.searchwithin);

            // The two-argument form searches from position 1 and finds the first occurrence.
            return this.Atfunc(oSearchFor, oSearchWithin, 1);
        }

        /// <summary>
        /// This method evaluates an at function
        /// </summary>
        /// <param name="oSearchFor">This context represents the string to search for within.</param>
        /// <param name="oSearchWithin">This context represents the string to search within.</param>
        /// <param name="iStart">The position to start searching.</param>
        /// <returns>This value returns the numeric position of the first occurence of the string within another string.</returns>
        private DEValue Atfunc(DEValue oSearchFor, DEValue oSearchWithin, int iStart)
        {
            // The search-for value is checked for null before the search-within value. With ANSI
            // nulls either one yields null; otherwise either one throws.
            if (oSearchFor.IsNull())
            {
                if (this.AnsiNull == true)
                {
                    return new DEValue(null);
                }
                else
                {
                    throw new ExprSyntaxException("Invalid parameter");
                }
            }

            if (oSearchWithin.IsNull())
            {
                if (this.AnsiNull == true)
                {
                    return new DEValue(null);
                }
                else
                {
                    throw new ExprSyntaxException("Invalid parameter");
                }
            }

            String sToFind = oSearchFor.ToString();
            if (String.IsNullOrEmpty(sToFind))
            {
                // An empty search string counts as not found (0), not as a match at the start
                // position.
                return new DEValue(0);
            }

            String sSource = oSearchWithin.ToString();

            // IndexOf returns a zero-based index, or -1 when there is no match. Adding 1 gives a
            // 1-based position with 0 for not found: 'C' in 'ABCD' from start 1 gives 2 + 1 = 3.
            // The search starts at iStart - 1 and uses the current culture.
            return new DEValue(sSource.IndexOf(sToFind, iStart - 1, StringComparison.CurrentCulture) + 1);
        }

        /// <summary>
        /// This method evaluates an len function
        /// </summary>
        /// <param name="context">This context represents an len function.</param>
        /// <returns>This value returns the length of a string.</returns>
        /// <exception cref="ExprSyntaxException">Len function requires a non-null string parameter</exception>
        public override DEValue VisitLenfunc(DataExprParser.LenfuncContext context)
        {
            DEValue oStr = this.Visit(context.expr());

            // LEN of null is null under ANSI nulls and an error otherwise.
            if (oStr.IsNull())
            {
                if (this.AnsiNull)
                {
                    return new DEValue(null);
                }
                else
                {
                    throw new ExprSyntaxException("Invalid parameter");
                }
            }

            // Non-string values are measured through their string form.
            return new DEValue(oStr.ToString().Length);
        }

        /// <summary>
        /// This method evalutes a PadL function with padding characters
        /// </summary>
        /// <param name="context">This context represents a PadL function.</param>
        /// <returns>This value returns the padded string.</returns>
        /// <exception cref="ExprSyntaxException">PadL function requires a non-null source string</exception>
        /// <exception cref="ExprSyntaxException">PadL function requires a numeric length parameter</exception>
        /// <exception cref="ExprSyntaxException">PadL function requires a non-null pad character parameter</exception>
        /// <exception cref="ExprSyntaxException">PadL function requires a padding string with a length of one character</exception>
        public override DEValue VisitPadlfunc(DataExprParser.PadlfuncContext context)
        {
            DEValue oVal = this.Visit(context.source);
            DEValue oLen = this.Visit(context.length);
            DEValue oPad = this.Visit(context.padchar);
            char cPad;

            // The pad value is checked before the source and length, so a null pad gives null even
            // when the other arguments are invalid.
            if (oPad.IsNull())
            {
                if (this.AnsiNull)
                {
                    return new DEValue(null);
                }
                else
                {
                    throw new ExprSyntaxException("Invalid parameter");
                }
            }

            if (!oPad.IsString())
            {
                throw new ExprSyntaxException("Invalid parameter");
            }
            else
            {
                String sPad = oPad.ToString();
                // The pad must be a string of exactly one character: 'ab' or '' is rejected.
                if (sPad.Length != 1)
                {
                    throw new ExprSyntaxException("Invalid parameter");
                }
                else
                {
                    cPad = sPad.ToCharArray()[0];
                }
            }

            return this.PadlFunc(oVal, oLen, cPad);
        }

        /// <summary>
        /// This method evalutes a PadL function with blank padding characters.
        /// </summary>
        /// <param name="context">This context represents a PadL2 function.</param>
        /// <returns>This value returns the padded string.</returns>
        /// <exception cref="ExprSyntaxException">PadL function requires a non-null source string</exception>
        /// <exception cref="ExprSyntaxException">PadL function requires a numeric length parameter</exception>
        public override DEValue VisitPadlfunc2([NotNull] DataExprParser.Padlfunc2Context context)
        {
            DEValue oVal = this.Visit(context.source);
            DEValue oLen = this.Visit(context.length);
            char cPad = ' ';

            return this.PadlFunc(oVal, oLen, cPad);
        }

        /// <summary>
        /// Implement the PadL function and return a string of a given length
        /// that is padded with a set character.  If the input string is too
        /// long the string can be truncated.
        /// </summary>
        /// <param name="oInput">This is the string to be padded</param>
        /// <param name="oLength">This is the length the output should be</param>
        /// <param name="cPad">This is the character used for padding</param>
        /// <returns>This value returns the padded string.</returns>
        /// <exception cref="ExprSyntaxException">PadL function requires a non-null source string</exception>
        /// <exception cref="ExprSyntaxException">PadL function requires a numeric length parameter</exception>
        private DEValue PadlFunc(DEValue oInput, DEValue oLength, char cPad)
        {
            // The order of checks is null length, then null source, then the length's type. A null
            // length gives null even when the source is also invalid.
            if (oLength.IsNull())
            {
                if (this.AnsiNull)
                {
                    return new DEValue(null);
                }
                else
                {
                    throw new ExprSyntaxException("Invalid parameter");
                }
            }

            if (oInput.IsNull())
            {
                if (this.AnsiNull)
                {
                    return new DEValue(null);
                }
                else
                {
                    throw new ExprSyntaxException("Invalid parameter");
                }
            }

            if (!oLength.IsNumeric())
            {
                throw new ExprSyntaxException("Invalid parameter");
            }

            int iLength = GetParamFloor(oLength);
            // A length below 1 yields '' and is not an error.
            if (iLength < 1)
            {
                return new DEValue("");
            }


            String sSource = oInput.ToString();
            // A source longer than the target is cut from the right, keeping the leading
            // characters: PADL('ABCDE', 3) = 'ABC'. A shorter source is padded on the left:
            // PADL('AB', 4, '0') = '00AB'.
            if (iLength < sSource.Length)
            {
                return new DEValue(sSource.Substring(0, iLength));
            }
            else
            {
                return new DEValue(sSource.PadLeft(iLength, cPad));
            }
        }

        /// <summary>
        /// This method gets PadLeft/SubString length parameters as integers.
        /// </summary>
        /// <param name="val">This is the parameter value to be examined</param>
        /// <returns>The value is returned as an integer</returns>
        private static int GetParamFloor(DEValue val)
        {
            int iLength;

            // Int32 values are taken as they are. Any other numeric value is floored toward
            // negative infinity, so 2.7 gives 2 and -1.5 gives -2. A floored value outside the
            // Int32 range makes Convert.ToInt32 throw OverflowException.
            if (val.IsInt32() == true)
            {
                iLength = val.ToInt32();
            }
            else
            {
                iLength = Convert.ToInt32(Math.Floor(val.ToDouble()));
            }

            return iLength;
        }
        #endregion

        #region Type Conversion Functions (Cint, Cdbl and Cstr)

        /// <summary>
        /// This method evalutes a Cint function
        /// </summary>
        /// <param name="context">This context represents a Cint function.</param>
        /// <returns>This value returns the integer value of the expression.</returns>
        /// <exception cref="ExprSyntaxException">Cint function requires a non-null, string, integer, or floating point parameter.</exception>
        public override DEValue VisitCintfunc(DataExprParser.CintfuncContext context)
        {
            DEValue oVal = this.Visit(context.expr());
            Int64 iVal;

            // Without ANSI nulls, CINT(NULL) is 0 and not an error.
            if (oVal.IsNull())
            {
                if (this.AnsiNull)
                {
                    return new DEValue(null);
                }
                else
                {
                    return new DEValue(0);
                }
            }
            else if (oVal.IsString())
            {
                // Force conversion to double to handle decimal strings.
                // EX: cint('3.5') = 3
                oVal = new DEValue(oVal.ToDouble());
            }

            if (oVal.IsNumeric())
            {
                iVal = oVal.ToInt64();
                // The result is narrowed to Int32 when it fits, so most results match the type of
                // integer literals.
                if (iVal >= Int32.MinValue && iVal <= Int32.MaxValue)
                {
                    return new DEValue(Convert.ToInt32(iVal));
                }
                else
                {
                    return new DEValue(iVal);
                }
            }
            else
            {
                throw new ExprSyntaxException("Invalid parameter");
            }
        }

        /// <summary>
        /// This method evalutes a Cdbl function
        /// </summary>
        /// <param name="context">This context represents a Cdbl function.</param>
        /// <returns>This value returns the double value of the expression.</returns>
        /// <exception cref="ExprSyntaxException">Cdbl function requires a non-null, string, integer, or floating point parameter.</exception>
        public override DEValue VisitCdblfunc(DataExprParser.CdblfuncContext context)
        {
            DEValue oVal = this.Visit(context.expr());

            return this.CdblFunc(oVal);
        }
        /// <summary>
        /// This method evalutes a Val function
        /// </summary>
        /// <param name="context">This context represents a Val function.</param>
        /// <returns>This value returns the double value of the expression.</returns>
        public override DEValue VisitValfunc(DataExprParser.ValfuncContext context)
        {
            DEValue oVal = this.Visit(context.expr());

            return CdblFunc(oVal);
        }
        private DEValue CdblFunc(DEValue oInput)
        {
            String sInput;

            // Without ANSI nulls, CDBL(NULL) and VAL(NULL) give 0.
            if (oInput.IsNull())
            {
                if (this.AnsiNull)
                {
                    return new DEValue(null);
                }
                else
                {
                    return new DEValue(0);
                }
            }
            else if (oInput.IsString())
            {
                // trim the input string
                sInput = oInput.ToString().Trim();

                // A single leading '$' is dropped: '$12.50' gives 12.5. A lone '$' is kept and is
                // then rejected by the first-character test.
                if (sInput.StartsWith("$") && sInput.Length > 1)
                {
                    sInput = sInput.Substring(1);
                }

                // Blank text, including text that was only '$' plus spaces, converts to 0.0.
                if (String.IsNullOrWhiteSpace(sInput))
                {
                    return new DEValue(0.0);
                }

                Char c = sInput.ToCharArray()[0];
                if (Char.IsDigit(c) || c == '.' || c == '-' || c == '+')
                {
                    return new DEValue(Convert.ToDouble(sInput));
                }
            }

            if (oInput.IsNumeric())
            {
                return new DEValue(oInput.ToDouble());
            }


            throw new ExprSyntaxException("Invalid parameter");
        }

        /// <summary>
        /// This method evalutes a Cstr function
        /// </summary>
        /// <param name="context">This context represents a Cstr function.</param>
        /// <returns>This value returns the string value of the expression.</returns>
        public override DEValue VisitCstrfunc(DataExprParser.CstrfuncContext context)
        {
            DEValue oVal = this.Visit(context.expr());

            if (oVal.IsNull())
            {
                if (this.AnsiNull)
                {
                    return new DEValue(null);
                }
                else
                {
                    return new DEValue(null);
                }
            }

            // CSTR of any non-null value is its string form. A null stays null whatever AnsiNull
            // is set to.
            return new DEValue(oVal.ToString());
        }
        #endregion

        #region Numeric Rounding Functions (Ceiling, Floor, Round and Str)

        /// <summary>
        /// This method evalutes a Ceiling function
        /// </summary>
        /// <param name="context">This context represents a Ceiling function.</param>
        /// <returns>This value returns the double value of the expression rounded upwards if necessary.</returns>
        /// <exception cref="ExprSyntaxException">
        /// Ceiling function requires a non-null, string, integer, or floating 
        /// point parameter.
        /// </exception>
        public override DEValue VisitCeilingfunc(DataExprParser.CeilingfuncContext context)
        {
            DEValue oVal = this.Visit(context.expr());

            if (oVal.IsNull())
            {
                if (this.AnsiNull)
                {
                    return new DEValue(null);
                }
                else
                {
                    throw new ExprSyntaxException("Cannot convert from null to double");
                }
            }

            if (oVal.IsString() || oVal.IsNumeric())
            {
                return new DEValue(Math.Ceiling(oVal.ToDouble()));
            }

            throw new ExprSyntaxException("Invalid parameter");
        }

        /// <summary>
        /// This method evalutes a Floor function
        /// </summary>
        /// <param name="context">This context represents a Floor function.</param>
        /// <returns>
        /// This value returns the integer value of the expression rounded 
        /// downwards if necessary.
        /// </returns>
        /// <exception cref="ExprSyntaxException">
        /// Floor function requires a non-null, string, integer, or floating 
        /// point parameter.
        /// </exception>
        public override DEValue VisitFloorfunc(DataExprParser.FloorfuncContext context)
        {
            DEValue oVal = this.Visit(context.expr());

            if (oVal.IsNull())
            {
                if (this.AnsiNull)
                {
                    return new DEValue(null);
                }
                else
                {
                    throw new ExprSyntaxException("Cannot convert from null to double");
                }
            }

            if (oVal.IsString() || oVal.IsNumeric())
            {
                // Floor rounds toward negative infinity: FLOOR(-2.5) = -3.0. The result is a
                // double, not an integer.
                return new DEValue(Math.Floor(oVal.ToDouble()));
            }

            throw new ExprSyntaxException("Invalid parameter");
        }

        /// <summary>
        /// This method evalutes a Round function
        /// </summary>
        /// <param name="context">This context represents a Round function.</param>
        /// <returns>This value returns the numeric value of the expression rounded to the Nth decimal places.</returns>
        public override DEValue VisitRoundfunc([NotNull] DataExprParser.RoundfuncContext context)
        {
            DEValue oVal = this.Visit(context.source);

            if (oVal.IsNull())
            {
                if (this.AnsiNull)
                {
                    return new DEValue(null);
                }
                else
                {
                    throw new ExprSyntaxException("Cannot convert from null to double");
                }
            }

            // Decimal places are evaluated only after the source is known to be non-null.
            DEValue oDCt = this.Visit(context.decimalplaces);

            if (oDCt.IsNull())
            {
                if (this.AnsiNull)
                {
                    return new DEValue(null);
                }
                else
                {
                    throw new ExprSyntaxException("Cannot convert from null to number");
                }
            }

            double dVal = oVal.ToDouble();
            int iDCt = GetParamFloor(oDCt);

            // Midpoints round away from zero: ROUND(2.5, 0) = 3 and ROUND(-2.5, 0) = -3.
            // Math.Round accepts only 0 to 15 digits and throws ArgumentOutOfRangeException
            // outside that range.
            return new DEValue(Math.Round(dVal, iDCt, MidpointRounding.AwayFromZero));
        }

        /// <summary>
        /// This method evalutes a Str function
        /// </summary>
        /// <param name="context">This context represents an Str function.</param>
        /// <returns>This value returns the string value of the expression rounded to the Nth decimal places.</returns>
        public override DEValue VisitStrfunc([NotNull] DataExprParser.StrfuncContext context)
        {
            DEValue oVal = this.Visit(context.source);

            if (oVal.IsNull())
            {
                if (this.AnsiNull)
                {
                    return new DEValue(null);
                }
                else
                {
                    throw new ExprSyntaxException("Cannot convert from null to double");
                }
            }

            DEValue oLen = this.Visit(context.length);
            DEValue oDCt = this.Visit(context.decimalplaces);

            if (!oLen.IsNumeric())
            {
                throw new ExprSyntaxException("Invalid parameter");
            }
            int iLen = GetParamFloor(oLen);

            // A width of 0 yields '' and a negative width throws.
            if (iLen == 0)
            {
                return new DEValue("");
            }

            if (iLen < 0)
            {
                throw new ExprSyntaxException("Invalid parameter");
            }

            double dVal = oVal.ToDouble();
            int iDCt = GetParamFloor(oDCt);
            double dRnd = Math.Round(dVal, iDCt, MidpointRounding.AwayFromZero);
            // The value is rounded and then formatted with fixed decimals: STR(3.14159, 6, 2)
            // gives '3.14', which is padded to '  3.14'. Formatting uses the current culture.
            String sRtn = dRnd.ToString("F" + iDCt.ToString());

            if (sRtn.Length > iLen)
            {
                // reduce the number of decimal places until it fits
                while (iDCt > 0 && sRtn.Length > iLen)
                {
                    // The value is rounded again from the original for each smaller decimal count,
                    // so rounding does not stack up. For example, STR(123.456, 5, 2) gives
                    // '123.46', which is too wide, so one decimal gives '123.5'.
                    --iDCt;
                    dRnd = Math.Round(dVal, iDCt, MidpointRounding.AwayFromZero);
                    sRtn = dRnd.ToString("F" + iDCt.ToString());
                }

                // Even with no decimals the text is too wide, so the result is the width filled
                // with '*': STR(123456, 3, 0) = '***'.
                if (sRtn.Length > iLen)
                {
                    // it still does not fit.  Return the number of "*" characters that fit.

                    return new DEValue("".PadLeft(iLen, '*'));
                }
            }

            if (sRtn.Length < iLen)
            {
                // Shorter results are right-aligned with spaces to exactly the given width.
                return new DEValue(sRtn.PadLeft(iLen));
            }
            else
            {
                return new DEValue(sRtn);
            }
        }

        /// <summary>
        /// This method evalutes a Str f(ixed) function
        /// </summary>
        /// <param name="context">This context represents an Str2 function.</param>
        /// <returns>This value returns the string value of the expression rounded to a whole number.</returns>
        public override DEValue VisitStrfunc2([NotNull] DataExprParser.Strfunc2Context context)
        {
            DEValue oVal = this.Visit(context.source);

            if (oVal.IsNull())
            {
                if (this.AnsiNull)
                {
                    return new DEValue(null);
                }
                else
                {
                    throw new ExprSyntaxException("Cannot convert from null to double");
                }
            }

            DEValue oLen = this.Visit(context.length);

            double dVal = oVal.ToDouble();
            if (!oLen.IsNumeric())
            {
                throw new ExprSyntaxException("Invalid parameter");
            }
            int iLen = GetParamFloor(oLen);

            if (iLen == 0)
            {
                return new DEValue("");
            }

            if (iLen < 0)
            {
                throw new ExprSyntaxException("Invalid parameter");
            }

            // F0 formatting rounds to a whole number. Text wider than the width becomes all '*'.
            String sRtn = dVal.ToString("F0");

            if (sRtn.Length > iLen)
            {
                return new DEValue("".PadLeft(iLen, '*'));
            }

            if (sRtn.Length < iLen)
            {
                return new DEValue(sRtn.PadLeft(iLen));
            }
            else
            {
                return new DEValue(sRtn);
            }
        }

        /// <summary>
        /// This method evalutes a Str function
        /// </summary>
        /// <param name="context">This context represents an Str3 function.</param>
        /// <returns>This value returns the string value of the expression rounded to a whole number, ten characters wide.</returns>
        public override DEValue VisitStrfunc3([NotNull] DataExprParser.Strfunc3Context context)
        {
            DEValue oVal = this.Visit(context.source);

            if (oVal.IsNull())
            {
                if (this.AnsiNull)
                {
                    return new DEValue(null);
                }
                else
                {
                    throw new ExprSyntaxException("Cannot convert from null to double");
                }
            }

            double dVal = oVal.ToDouble();
            // This is the same as the two-argument form with a fixed width of 10: 12.6 gives '
            // 13'.
            String sRtn = dVal.ToString("F0");

            if (sRtn.Length > 10)
            {
                return new DEValue("".PadLeft(10, '*'));
            }

            if (sRtn.Length < 10)
            {
                return new DEValue(sRtn.PadLeft(10));
            }
            else
            {
                return new DEValue(sRtn);
            }
        }
        #endregion

        #region Miscellaneous Functions (IIf)

        public override DEValue VisitIifFuncExpression(DataExprParser.IifFuncExpressionContext context)
        {
            return this.Visit(context.iiffunc());
        }
        /// <summary>
        /// This method evalutes an IIf function
        /// </summary>
        /// <param name="context">This context represents an IIf function.</param>
        /// <returns>This value returns the expression to be evaluated.</returns>
        /// <exception cref="Exception">IIf function requires a Boolean test parameter</exception>
        public override DEValue VisitIiffunc(DataExprParser.IiffuncContext context)
        {
            DEValue oTest = this.Visit(context.test);

            // A null test selects the false result, the same as false.
            if (oTest.IsBoolean())
            {
                if (oTest.ToBoolean())
                {
                    return this.Visit(context.trueresult);
                }
                else
                {
                    return this.Visit(context.falseresult);
                }
            }
            else if (oTest.IsNull())
            {
                return this.Visit(context.falseresult);
            }
            else
            {
                // A test that is neither boolean nor null throws a plain Exception rather than an
                // expression exception.
                throw new System.Exception("Invalid parameter");
            }
        }
        #endregion
    }
}
