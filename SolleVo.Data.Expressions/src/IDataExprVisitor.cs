namespace SolleVo.Data.Expressions {
using Antlr4.Runtime.Misc;
using IErrorNode = Antlr4.Runtime.Tree.IErrorNode;
using ITerminalNode = Antlr4.Runtime.Tree.ITerminalNode;
using IToken = Antlr4.Runtime.IToken;
using ParserRuleContext = Antlr4.Runtime.ParserRuleContext;

/// <summary>
/// This interface defines a complete generic visitor for a parse tree produced
/// by <see cref="DataExprParser"/>.
/// </summary>
/// <typeparam name="Result">The return type of the visit operation.</typeparam>
[System.CodeDom.Compiler.GeneratedCode("ANTLR", "4.6.4")]
[System.CLSCompliant(false)]
public interface IDataExprVisitor<Result> : Antlr4.Runtime.Tree.IParseTreeVisitor<Result> {
	/// <summary>
	/// Visit a parse tree produced by the <c>GtExpression</c>
	/// labeled alternative in <see cref="DataExprParser.expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitGtExpression([NotNull] DataExprParser.GtExpressionContext context);
	/// <summary>
	/// Visit a parse tree produced by the <c>NegativeExpression</c>
	/// labeled alternative in <see cref="DataExprParser.expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitNegativeExpression([NotNull] DataExprParser.NegativeExpressionContext context);
	/// <summary>
	/// Visit a parse tree produced by the <c>AdditiveExpression</c>
	/// labeled alternative in <see cref="DataExprParser.expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitAdditiveExpression([NotNull] DataExprParser.AdditiveExpressionContext context);
	/// <summary>
	/// Visit a parse tree produced by the <c>NotExpression</c>
	/// labeled alternative in <see cref="DataExprParser.expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitNotExpression([NotNull] DataExprParser.NotExpressionContext context);
	/// <summary>
	/// Visit a parse tree produced by the <c>AndExpression</c>
	/// labeled alternative in <see cref="DataExprParser.expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitAndExpression([NotNull] DataExprParser.AndExpressionContext context);
	/// <summary>
	/// Visit a parse tree produced by the <c>DataKindExpression</c>
	/// labeled alternative in <see cref="DataExprParser.expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitDataKindExpression([NotNull] DataExprParser.DataKindExpressionContext context);
	/// <summary>
	/// Visit a parse tree produced by the <c>StringExpression</c>
	/// labeled alternative in <see cref="DataExprParser.expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitStringExpression([NotNull] DataExprParser.StringExpressionContext context);
	/// <summary>
	/// Visit a parse tree produced by the <c>NullExpression</c>
	/// labeled alternative in <see cref="DataExprParser.expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitNullExpression([NotNull] DataExprParser.NullExpressionContext context);
	/// <summary>
	/// Visit a parse tree produced by the <c>DblFuncExpression</c>
	/// labeled alternative in <see cref="DataExprParser.expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitDblFuncExpression([NotNull] DataExprParser.DblFuncExpressionContext context);
	/// <summary>
	/// Visit a parse tree produced by the <c>LteExpression</c>
	/// labeled alternative in <see cref="DataExprParser.expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitLteExpression([NotNull] DataExprParser.LteExpressionContext context);
	/// <summary>
	/// Visit a parse tree produced by the <c>IsNullExpression</c>
	/// labeled alternative in <see cref="DataExprParser.expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitIsNullExpression([NotNull] DataExprParser.IsNullExpressionContext context);
	/// <summary>
	/// Visit a parse tree produced by the <c>SubExpression</c>
	/// labeled alternative in <see cref="DataExprParser.expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitSubExpression([NotNull] DataExprParser.SubExpressionContext context);
	/// <summary>
	/// Visit a parse tree produced by the <c>FloatExpression</c>
	/// labeled alternative in <see cref="DataExprParser.expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitFloatExpression([NotNull] DataExprParser.FloatExpressionContext context);
	/// <summary>
	/// Visit a parse tree produced by the <c>LtExpression</c>
	/// labeled alternative in <see cref="DataExprParser.expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitLtExpression([NotNull] DataExprParser.LtExpressionContext context);
	/// <summary>
	/// Visit a parse tree produced by the <c>BoolExpression</c>
	/// labeled alternative in <see cref="DataExprParser.expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitBoolExpression([NotNull] DataExprParser.BoolExpressionContext context);
	/// <summary>
	/// Visit a parse tree produced by the <c>IifFuncExpression</c>
	/// labeled alternative in <see cref="DataExprParser.expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitIifFuncExpression([NotNull] DataExprParser.IifFuncExpressionContext context);
	/// <summary>
	/// Visit a parse tree produced by the <c>IntExpression</c>
	/// labeled alternative in <see cref="DataExprParser.expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitIntExpression([NotNull] DataExprParser.IntExpressionContext context);
	/// <summary>
	/// Visit a parse tree produced by the <c>DataFieldExpression</c>
	/// labeled alternative in <see cref="DataExprParser.expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitDataFieldExpression([NotNull] DataExprParser.DataFieldExpressionContext context);
	/// <summary>
	/// Visit a parse tree produced by the <c>MultiplicationExpression</c>
	/// labeled alternative in <see cref="DataExprParser.expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitMultiplicationExpression([NotNull] DataExprParser.MultiplicationExpressionContext context);
	/// <summary>
	/// Visit a parse tree produced by the <c>IntFuncExpression</c>
	/// labeled alternative in <see cref="DataExprParser.expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitIntFuncExpression([NotNull] DataExprParser.IntFuncExpressionContext context);
	/// <summary>
	/// Visit a parse tree produced by the <c>GteExpression</c>
	/// labeled alternative in <see cref="DataExprParser.expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitGteExpression([NotNull] DataExprParser.GteExpressionContext context);
	/// <summary>
	/// Visit a parse tree produced by the <c>IsNotNullExpression</c>
	/// labeled alternative in <see cref="DataExprParser.expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitIsNotNullExpression([NotNull] DataExprParser.IsNotNullExpressionContext context);
	/// <summary>
	/// Visit a parse tree produced by the <c>OrExpression</c>
	/// labeled alternative in <see cref="DataExprParser.expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitOrExpression([NotNull] DataExprParser.OrExpressionContext context);
	/// <summary>
	/// Visit a parse tree produced by the <c>PowerExpression</c>
	/// labeled alternative in <see cref="DataExprParser.expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitPowerExpression([NotNull] DataExprParser.PowerExpressionContext context);
	/// <summary>
	/// Visit a parse tree produced by the <c>NeqExpression</c>
	/// labeled alternative in <see cref="DataExprParser.expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitNeqExpression([NotNull] DataExprParser.NeqExpressionContext context);
	/// <summary>
	/// Visit a parse tree produced by the <c>EqExpression</c>
	/// labeled alternative in <see cref="DataExprParser.expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitEqExpression([NotNull] DataExprParser.EqExpressionContext context);
	/// <summary>
	/// Visit a parse tree produced by the <c>StringFuncExpression</c>
	/// labeled alternative in <see cref="DataExprParser.expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitStringFuncExpression([NotNull] DataExprParser.StringFuncExpressionContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="DataExprParser.prog"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitProg([NotNull] DataExprParser.ProgContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="DataExprParser.expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitExpr([NotNull] DataExprParser.ExprContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="DataExprParser.stringfunc"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitStringfunc([NotNull] DataExprParser.StringfuncContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="DataExprParser.intfunc"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitIntfunc([NotNull] DataExprParser.IntfuncContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="DataExprParser.dblfunc"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitDblfunc([NotNull] DataExprParser.DblfuncContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="DataExprParser.leftfunc"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitLeftfunc([NotNull] DataExprParser.LeftfuncContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="DataExprParser.rightfunc"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitRightfunc([NotNull] DataExprParser.RightfuncContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="DataExprParser.substrfunc"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitSubstrfunc([NotNull] DataExprParser.SubstrfuncContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="DataExprParser.substrfunc2"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitSubstrfunc2([NotNull] DataExprParser.Substrfunc2Context context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="DataExprParser.instrfunc"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitInstrfunc([NotNull] DataExprParser.InstrfuncContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="DataExprParser.atfunc"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitAtfunc([NotNull] DataExprParser.AtfuncContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="DataExprParser.atfunc2"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitAtfunc2([NotNull] DataExprParser.Atfunc2Context context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="DataExprParser.lenfunc"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitLenfunc([NotNull] DataExprParser.LenfuncContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="DataExprParser.padlfunc"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitPadlfunc([NotNull] DataExprParser.PadlfuncContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="DataExprParser.padlfunc2"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitPadlfunc2([NotNull] DataExprParser.Padlfunc2Context context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="DataExprParser.cintfunc"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitCintfunc([NotNull] DataExprParser.CintfuncContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="DataExprParser.cstrfunc"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitCstrfunc([NotNull] DataExprParser.CstrfuncContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="DataExprParser.cdblfunc"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitCdblfunc([NotNull] DataExprParser.CdblfuncContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="DataExprParser.valfunc"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitValfunc([NotNull] DataExprParser.ValfuncContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="DataExprParser.ceilingfunc"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitCeilingfunc([NotNull] DataExprParser.CeilingfuncContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="DataExprParser.floorfunc"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitFloorfunc([NotNull] DataExprParser.FloorfuncContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="DataExprParser.roundfunc"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitRoundfunc([NotNull] DataExprParser.RoundfuncContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="DataExprParser.strfunc"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitStrfunc([NotNull] DataExprParser.StrfuncContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="DataExprParser.strfunc2"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitStrfunc2([NotNull] DataExprParser.Strfunc2Context context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="DataExprParser.strfunc3"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitStrfunc3([NotNull] DataExprParser.Strfunc3Context context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="DataExprParser.iiffunc"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitIiffunc([NotNull] DataExprParser.IiffuncContext context);
}
} // namespace SolleVo.Data.Expressions
