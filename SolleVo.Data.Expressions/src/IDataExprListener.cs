using System;
using Antlr4.Runtime.Misc;
using IParseTreeListener = Antlr4.Runtime.Tree.IParseTreeListener;

namespace SolleVo.Data.Expressions {

/// <summary>
/// This interface defines a complete listener for a parse tree produced by
/// <see cref="DataExprParser"/>.
/// </summary>
[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix")]
[System.CodeDom.Compiler.GeneratedCode("ANTLR", "4.6.4")]
[System.CLSCompliant(false)]
public interface IDataExprListener : IParseTreeListener {
	/// <summary>
	/// Enter a parse tree produced by the <c>GtExpression</c>
	/// labeled alternative in <see cref="DataExprParser.expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterGtExpression([NotNull] DataExprParser.GtExpressionContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>GtExpression</c>
	/// labeled alternative in <see cref="DataExprParser.expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitGtExpression([NotNull] DataExprParser.GtExpressionContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>NegativeExpression</c>
	/// labeled alternative in <see cref="DataExprParser.expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterNegativeExpression([NotNull] DataExprParser.NegativeExpressionContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>NegativeExpression</c>
	/// labeled alternative in <see cref="DataExprParser.expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitNegativeExpression([NotNull] DataExprParser.NegativeExpressionContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>AdditiveExpression</c>
	/// labeled alternative in <see cref="DataExprParser.expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterAdditiveExpression([NotNull] DataExprParser.AdditiveExpressionContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>AdditiveExpression</c>
	/// labeled alternative in <see cref="DataExprParser.expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitAdditiveExpression([NotNull] DataExprParser.AdditiveExpressionContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>NotExpression</c>
	/// labeled alternative in <see cref="DataExprParser.expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterNotExpression([NotNull] DataExprParser.NotExpressionContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>NotExpression</c>
	/// labeled alternative in <see cref="DataExprParser.expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitNotExpression([NotNull] DataExprParser.NotExpressionContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>AndExpression</c>
	/// labeled alternative in <see cref="DataExprParser.expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterAndExpression([NotNull] DataExprParser.AndExpressionContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>AndExpression</c>
	/// labeled alternative in <see cref="DataExprParser.expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitAndExpression([NotNull] DataExprParser.AndExpressionContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>DataKindExpression</c>
	/// labeled alternative in <see cref="DataExprParser.expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterDataKindExpression([NotNull] DataExprParser.DataKindExpressionContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>DataKindExpression</c>
	/// labeled alternative in <see cref="DataExprParser.expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitDataKindExpression([NotNull] DataExprParser.DataKindExpressionContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>StringExpression</c>
	/// labeled alternative in <see cref="DataExprParser.expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterStringExpression([NotNull] DataExprParser.StringExpressionContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>StringExpression</c>
	/// labeled alternative in <see cref="DataExprParser.expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitStringExpression([NotNull] DataExprParser.StringExpressionContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>NullExpression</c>
	/// labeled alternative in <see cref="DataExprParser.expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterNullExpression([NotNull] DataExprParser.NullExpressionContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>NullExpression</c>
	/// labeled alternative in <see cref="DataExprParser.expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitNullExpression([NotNull] DataExprParser.NullExpressionContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>DblFuncExpression</c>
	/// labeled alternative in <see cref="DataExprParser.expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterDblFuncExpression([NotNull] DataExprParser.DblFuncExpressionContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>DblFuncExpression</c>
	/// labeled alternative in <see cref="DataExprParser.expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitDblFuncExpression([NotNull] DataExprParser.DblFuncExpressionContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>LteExpression</c>
	/// labeled alternative in <see cref="DataExprParser.expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterLteExpression([NotNull] DataExprParser.LteExpressionContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>LteExpression</c>
	/// labeled alternative in <see cref="DataExprParser.expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitLteExpression([NotNull] DataExprParser.LteExpressionContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>IsNullExpression</c>
	/// labeled alternative in <see cref="DataExprParser.expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterIsNullExpression([NotNull] DataExprParser.IsNullExpressionContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>IsNullExpression</c>
	/// labeled alternative in <see cref="DataExprParser.expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitIsNullExpression([NotNull] DataExprParser.IsNullExpressionContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>SubExpression</c>
	/// labeled alternative in <see cref="DataExprParser.expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterSubExpression([NotNull] DataExprParser.SubExpressionContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>SubExpression</c>
	/// labeled alternative in <see cref="DataExprParser.expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitSubExpression([NotNull] DataExprParser.SubExpressionContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>FloatExpression</c>
	/// labeled alternative in <see cref="DataExprParser.expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterFloatExpression([NotNull] DataExprParser.FloatExpressionContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>FloatExpression</c>
	/// labeled alternative in <see cref="DataExprParser.expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitFloatExpression([NotNull] DataExprParser.FloatExpressionContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>LtExpression</c>
	/// labeled alternative in <see cref="DataExprParser.expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterLtExpression([NotNull] DataExprParser.LtExpressionContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>LtExpression</c>
	/// labeled alternative in <see cref="DataExprParser.expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitLtExpression([NotNull] DataExprParser.LtExpressionContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>BoolExpression</c>
	/// labeled alternative in <see cref="DataExprParser.expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterBoolExpression([NotNull] DataExprParser.BoolExpressionContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>BoolExpression</c>
	/// labeled alternative in <see cref="DataExprParser.expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitBoolExpression([NotNull] DataExprParser.BoolExpressionContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>IifFuncExpression</c>
	/// labeled alternative in <see cref="DataExprParser.expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterIifFuncExpression([NotNull] DataExprParser.IifFuncExpressionContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>IifFuncExpression</c>
	/// labeled alternative in <see cref="DataExprParser.expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitIifFuncExpression([NotNull] DataExprParser.IifFuncExpressionContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>IntExpression</c>
	/// labeled alternative in <see cref="DataExprParser.expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterIntExpression([NotNull] DataExprParser.IntExpressionContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>IntExpression</c>
	/// labeled alternative in <see cref="DataExprParser.expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitIntExpression([NotNull] DataExprParser.IntExpressionContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>DataFieldExpression</c>
	/// labeled alternative in <see cref="DataExprParser.expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterDataFieldExpression([NotNull] DataExprParser.DataFieldExpressionContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>DataFieldExpression</c>
	/// labeled alternative in <see cref="DataExprParser.expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitDataFieldExpression([NotNull] DataExprParser.DataFieldExpressionContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>MultiplicationExpression</c>
	/// labeled alternative in <see cref="DataExprParser.expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterMultiplicationExpression([NotNull] DataExprParser.MultiplicationExpressionContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>MultiplicationExpression</c>
	/// labeled alternative in <see cref="DataExprParser.expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitMultiplicationExpression([NotNull] DataExprParser.MultiplicationExpressionContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>IntFuncExpression</c>
	/// labeled alternative in <see cref="DataExprParser.expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterIntFuncExpression([NotNull] DataExprParser.IntFuncExpressionContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>IntFuncExpression</c>
	/// labeled alternative in <see cref="DataExprParser.expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitIntFuncExpression([NotNull] DataExprParser.IntFuncExpressionContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>GteExpression</c>
	/// labeled alternative in <see cref="DataExprParser.expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterGteExpression([NotNull] DataExprParser.GteExpressionContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>GteExpression</c>
	/// labeled alternative in <see cref="DataExprParser.expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitGteExpression([NotNull] DataExprParser.GteExpressionContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>IsNotNullExpression</c>
	/// labeled alternative in <see cref="DataExprParser.expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterIsNotNullExpression([NotNull] DataExprParser.IsNotNullExpressionContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>IsNotNullExpression</c>
	/// labeled alternative in <see cref="DataExprParser.expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitIsNotNullExpression([NotNull] DataExprParser.IsNotNullExpressionContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>OrExpression</c>
	/// labeled alternative in <see cref="DataExprParser.expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterOrExpression([NotNull] DataExprParser.OrExpressionContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>OrExpression</c>
	/// labeled alternative in <see cref="DataExprParser.expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitOrExpression([NotNull] DataExprParser.OrExpressionContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>PowerExpression</c>
	/// labeled alternative in <see cref="DataExprParser.expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterPowerExpression([NotNull] DataExprParser.PowerExpressionContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>PowerExpression</c>
	/// labeled alternative in <see cref="DataExprParser.expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitPowerExpression([NotNull] DataExprParser.PowerExpressionContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>NeqExpression</c>
	/// labeled alternative in <see cref="DataExprParser.expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterNeqExpression([NotNull] DataExprParser.NeqExpressionContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>NeqExpression</c>
	/// labeled alternative in <see cref="DataExprParser.expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitNeqExpression([NotNull] DataExprParser.NeqExpressionContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>EqExpression</c>
	/// labeled alternative in <see cref="DataExprParser.expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterEqExpression([NotNull] DataExprParser.EqExpressionContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>EqExpression</c>
	/// labeled alternative in <see cref="DataExprParser.expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitEqExpression([NotNull] DataExprParser.EqExpressionContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>StringFuncExpression</c>
	/// labeled alternative in <see cref="DataExprParser.expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterStringFuncExpression([NotNull] DataExprParser.StringFuncExpressionContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>StringFuncExpression</c>
	/// labeled alternative in <see cref="DataExprParser.expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitStringFuncExpression([NotNull] DataExprParser.StringFuncExpressionContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DataExprParser.prog"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterProg([NotNull] DataExprParser.ProgContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DataExprParser.prog"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitProg([NotNull] DataExprParser.ProgContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DataExprParser.expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterExpr([NotNull] DataExprParser.ExprContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DataExprParser.expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitExpr([NotNull] DataExprParser.ExprContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DataExprParser.stringfunc"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterStringfunc([NotNull] DataExprParser.StringfuncContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DataExprParser.stringfunc"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitStringfunc([NotNull] DataExprParser.StringfuncContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DataExprParser.intfunc"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterIntfunc([NotNull] DataExprParser.IntfuncContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DataExprParser.intfunc"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitIntfunc([NotNull] DataExprParser.IntfuncContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DataExprParser.dblfunc"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterDblfunc([NotNull] DataExprParser.DblfuncContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DataExprParser.dblfunc"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitDblfunc([NotNull] DataExprParser.DblfuncContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DataExprParser.leftfunc"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterLeftfunc([NotNull] DataExprParser.LeftfuncContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DataExprParser.leftfunc"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitLeftfunc([NotNull] DataExprParser.LeftfuncContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DataExprParser.rightfunc"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterRightfunc([NotNull] DataExprParser.RightfuncContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DataExprParser.rightfunc"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitRightfunc([NotNull] DataExprParser.RightfuncContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DataExprParser.substrfunc"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterSubstrfunc([NotNull] DataExprParser.SubstrfuncContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DataExprParser.substrfunc"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitSubstrfunc([NotNull] DataExprParser.SubstrfuncContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DataExprParser.substrfunc2"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterSubstrfunc2([NotNull] DataExprParser.Substrfunc2Context context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DataExprParser.substrfunc2"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitSubstrfunc2([NotNull] DataExprParser.Substrfunc2Context context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DataExprParser.instrfunc"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterInstrfunc([NotNull] DataExprParser.InstrfuncContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DataExprParser.instrfunc"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitInstrfunc([NotNull] DataExprParser.InstrfuncContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DataExprParser.atfunc"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterAtfunc([NotNull] DataExprParser.AtfuncContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DataExprParser.atfunc"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitAtfunc([NotNull] DataExprParser.AtfuncContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DataExprParser.atfunc2"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterAtfunc2([NotNull] DataExprParser.Atfunc2Context context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DataExprParser.atfunc2"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitAtfunc2([NotNull] DataExprParser.Atfunc2Context context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DataExprParser.lenfunc"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterLenfunc([NotNull] DataExprParser.LenfuncContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DataExprParser.lenfunc"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitLenfunc([NotNull] DataExprParser.LenfuncContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DataExprParser.padlfunc"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterPadlfunc([NotNull] DataExprParser.PadlfuncContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DataExprParser.padlfunc"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitPadlfunc([NotNull] DataExprParser.PadlfuncContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DataExprParser.padlfunc2"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterPadlfunc2([NotNull] DataExprParser.Padlfunc2Context context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DataExprParser.padlfunc2"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitPadlfunc2([NotNull] DataExprParser.Padlfunc2Context context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DataExprParser.cintfunc"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterCintfunc([NotNull] DataExprParser.CintfuncContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DataExprParser.cintfunc"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitCintfunc([NotNull] DataExprParser.CintfuncContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DataExprParser.cstrfunc"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterCstrfunc([NotNull] DataExprParser.CstrfuncContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DataExprParser.cstrfunc"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitCstrfunc([NotNull] DataExprParser.CstrfuncContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DataExprParser.cdblfunc"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterCdblfunc([NotNull] DataExprParser.CdblfuncContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DataExprParser.cdblfunc"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitCdblfunc([NotNull] DataExprParser.CdblfuncContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DataExprParser.valfunc"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterValfunc([NotNull] DataExprParser.ValfuncContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DataExprParser.valfunc"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitValfunc([NotNull] DataExprParser.ValfuncContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DataExprParser.ceilingfunc"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterCeilingfunc([NotNull] DataExprParser.CeilingfuncContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DataExprParser.ceilingfunc"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitCeilingfunc([NotNull] DataExprParser.CeilingfuncContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DataExprParser.floorfunc"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterFloorfunc([NotNull] DataExprParser.FloorfuncContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DataExprParser.floorfunc"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitFloorfunc([NotNull] DataExprParser.FloorfuncContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DataExprParser.roundfunc"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterRoundfunc([NotNull] DataExprParser.RoundfuncContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DataExprParser.roundfunc"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitRoundfunc([NotNull] DataExprParser.RoundfuncContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DataExprParser.strfunc"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterStrfunc([NotNull] DataExprParser.StrfuncContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DataExprParser.strfunc"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitStrfunc([NotNull] DataExprParser.StrfuncContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DataExprParser.strfunc2"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterStrfunc2([NotNull] DataExprParser.Strfunc2Context context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DataExprParser.strfunc2"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitStrfunc2([NotNull] DataExprParser.Strfunc2Context context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DataExprParser.strfunc3"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterStrfunc3([NotNull] DataExprParser.Strfunc3Context context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DataExprParser.strfunc3"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitStrfunc3([NotNull] DataExprParser.Strfunc3Context context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DataExprParser.iiffunc"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterIiffunc([NotNull] DataExprParser.IiffuncContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DataExprParser.iiffunc"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitIiffunc([NotNull] DataExprParser.IiffuncContext context);
}
} // namespace SolleVo.Data.Expressions
