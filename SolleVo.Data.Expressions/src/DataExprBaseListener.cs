namespace SolleVo.Data.Expressions
{
    using System.CodeDom.Compiler;
    using Antlr4.Runtime.Misc;

    /// <summary>
    /// This class provides an empty implementation of <see cref="IDataExprListener"/>,
    /// which can be extended to create a listener which only needs to handle
    /// a subset of the available methods.
    /// </summary>
    [GeneratedCode("ANTLR", "4.6.4")]
    [System.CLSCompliant(false)]
    public class DataExprBaseListener : IDataExprListener, Antlr4.Runtime.Tree.IParseTreeListener
    {
        /// <summary>
        /// Enter a parse tree produced by <see cref="DataExprParser.gtExpression"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void EnterGtExpression([NotNull] DataExprParser.GtExpressionContext context) { }

        /// <summary>
        /// Exit a parse tree produced by <see cref="DataExprParser.gtExpression"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void ExitGtExpression([NotNull] DataExprParser.GtExpressionContext context) { }

        /// <summary>
        /// Enter a parse tree produced by <see cref="DataExprParser.negativeExpression"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void EnterNegativeExpression([NotNull] DataExprParser.NegativeExpressionContext context) { }

        /// <summary>
        /// Exit a parse tree produced by <see cref="DataExprParser.negativeExpression"/>.
        /// <para>
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </para>
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void ExitNegativeExpression([NotNull] DataExprParser.NegativeExpressionContext context) { }

        /// <summary>
        /// Enter a parse tree produced by <see cref="DataExprParser.additiveExpression"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void EnterAdditiveExpression([NotNull] DataExprParser.AdditiveExpressionContext context) { }

        /// <summary>
        /// Exit a parse tree produced by <see cref="DataExprParser.additiveExpression"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void ExitAdditiveExpression([NotNull] DataExprParser.AdditiveExpressionContext context) { }

        /// <summary>
        /// Enter a parse tree produced by <see cref="DataExprParser.notExpression"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void EnterNotExpression([NotNull] DataExprParser.NotExpressionContext context) { }

        /// <summary>
        /// Exit a parse tree produced by <see cref="DataExprParser.notExpression"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void ExitNotExpression([NotNull] DataExprParser.NotExpressionContext context) { }
        
        /// <summary>
        /// Enter a parse tree produced by <see cref="DataExprParser.andExpression"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void EnterAndExpression([NotNull] DataExprParser.AndExpressionContext context) { }

        /// <summary>
        /// Exit a parse tree produced by <see cref="DataExprParser.andExpression"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void ExitAndExpression([NotNull] DataExprParser.AndExpressionContext context) { }
        
        /// <summary>
        /// Enter a parse tree produced by <see cref="DataExprParser.dataKindExpression"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void EnterDataKindExpression([NotNull] DataExprParser.DataKindExpressionContext context) { }

        /// <summary>
        /// Exit a parse tree produced by <see cref="DataExprParser.dataKindExpression"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void ExitDataKindExpression([NotNull] DataExprParser.DataKindExpressionContext context) { }
        
        /// <summary>
        /// Enter a parse tree produced by <see cref="DataExprParser.stringExpression"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void EnterStringExpression([NotNull] DataExprParser.StringExpressionContext context) { }

        /// <summary>
        /// Exit a parse tree produced by <see cref="DataExprParser.stringExpression"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void ExitStringExpression([NotNull] DataExprParser.StringExpressionContext context) { }
        
        /// <summary>
        /// Enter a parse tree produced by <see cref="DataExprParser.nullExpression"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void EnterNullExpression([NotNull] DataExprParser.NullExpressionContext context) { }

        /// <summary>
        /// Exit a parse tree produced by <see cref="DataExprParser.nullExpression"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void ExitNullExpression([NotNull] DataExprParser.NullExpressionContext context) { }
        
        /// <summary>
        /// Enter a parse tree produced by <see cref="DataExprParser.dblFuncExpression"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void EnterDblFuncExpression([NotNull] DataExprParser.DblFuncExpressionContext context) { }

        /// <summary>
        /// Exit a parse tree produced by <see cref="DataExprParser.dblFuncExpression"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void ExitDblFuncExpression([NotNull] DataExprParser.DblFuncExpressionContext context) { }
        
        /// <summary>
        /// Enter a parse tree produced by <see cref="DataExprParser.lteExpression"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void EnterLteExpression([NotNull] DataExprParser.LteExpressionContext context) { }

        /// <summary>
        /// Exit a parse tree produced by <see cref="DataExprParser.lteExpression"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void ExitLteExpression([NotNull] DataExprParser.LteExpressionContext context) { }
        
        /// <summary>
        /// Enter a parse tree produced by <see cref="DataExprParser.isNullExpression"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void EnterIsNullExpression([NotNull] DataExprParser.IsNullExpressionContext context) { }

        /// <summary>
        /// Exit a parse tree produced by <see cref="DataExprParser.isNullExpression"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void ExitIsNullExpression([NotNull] DataExprParser.IsNullExpressionContext context) { }
        
        /// <summary>
        /// Enter a parse tree produced by <see cref="DataExprParser.subExpression"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void EnterSubExpression([NotNull] DataExprParser.SubExpressionContext context) { }

        /// <summary>
        /// Exit a parse tree produced by <see cref="DataExprParser.subExpression"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void ExitSubExpression([NotNull] DataExprParser.SubExpressionContext context) { }
        
        /// <summary>
        /// Enter a parse tree produced by <see cref="DataExprParser.floatExpression"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void EnterFloatExpression([NotNull] DataExprParser.FloatExpressionContext context) { }

        /// <summary>
        /// Exit a parse tree produced by <see cref="DataExprParser.floatExpression"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void ExitFloatExpression([NotNull] DataExprParser.FloatExpressionContext context) { }
        
        /// <summary>
        /// Enter a parse tree produced by <see cref="DataExprParser.ltExpression"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void EnterLtExpression([NotNull] DataExprParser.LtExpressionContext context) { }

        /// <summary>
        /// Exit a parse tree produced by <see cref="DataExprParser.ltExpression"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void ExitLtExpression([NotNull] DataExprParser.LtExpressionContext context) { }
        
        /// <summary>
        /// Enter a parse tree produced by <see cref="DataExprParser.boolExpression"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void EnterBoolExpression([NotNull] DataExprParser.BoolExpressionContext context) { }

        /// <summary>
        /// Exit a parse tree produced by <see cref="DataExprParser.boolExpression"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void ExitBoolExpression([NotNull] DataExprParser.BoolExpressionContext context) { }
        
        /// <summary>
        /// Enter a parse tree produced by <see cref="DataExprParser.iifFuncExpression"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void EnterIifFuncExpression([NotNull] DataExprParser.IifFuncExpressionContext context) { }

        /// <summary>
        /// Exit a parse tree produced by <see cref="DataExprParser.iifFuncExpression"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void ExitIifFuncExpression([NotNull] DataExprParser.IifFuncExpressionContext context) { }

        /// <summary>
        /// Enter a parse tree produced by <see cref="DataExprParser.intExpression"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void EnterIntExpression([NotNull] DataExprParser.IntExpressionContext context) { }

        /// <summary>
        /// Exit a parse tree produced by <see cref="DataExprParser.intExpression"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void ExitIntExpression([NotNull] DataExprParser.IntExpressionContext context) { }

        /// <summary>
        /// Enter a parse tree produced by <see cref="DataExprParser.dataFieldExpression"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void EnterDataFieldExpression([NotNull] DataExprParser.DataFieldExpressionContext context) { }

        /// <summary>
        /// Exit a parse tree produced by <see cref="DataExprParser.dataFieldExpression"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void ExitDataFieldExpression([NotNull] DataExprParser.DataFieldExpressionContext context) { }
        
        /// <summary>
        /// Enter a parse tree produced by <see cref="DataExprParser.multiplicationExpression"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void EnterMultiplicationExpression([NotNull] DataExprParser.MultiplicationExpressionContext context) { }

        /// <summary>
        /// Exit a parse tree produced by <see cref="DataExprParser.multiplicationExpression"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void ExitMultiplicationExpression([NotNull] DataExprParser.MultiplicationExpressionContext context) { }
        
        /// <summary>
        /// Enter a parse tree produced by <see cref="DataExprParser.intFuncExpression"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void EnterIntFuncExpression([NotNull] DataExprParser.IntFuncExpressionContext context) { }

        /// <summary>
        /// Exit a parse tree produced by <see cref="DataExprParser.intFuncExpression"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void ExitIntFuncExpression([NotNull] DataExprParser.IntFuncExpressionContext context) { }
        
        /// <summary>
        /// Enter a parse tree produced by <see cref="DataExprParser.gteExpression"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void EnterGteExpression([NotNull] DataExprParser.GteExpressionContext context) { }

        /// <summary>
        /// Exit a parse tree produced by <see cref="DataExprParser.gteExpression"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void ExitGteExpression([NotNull] DataExprParser.GteExpressionContext context) { }
        
        /// <summary>
        /// Enter a parse tree produced by <see cref="DataExprParser.isNotNullExpression"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void EnterIsNotNullExpression([NotNull] DataExprParser.IsNotNullExpressionContext context) { }

        /// <summary>
        /// Exit a parse tree produced by <see cref="DataExprParser.isNotNullExpression"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void ExitIsNotNullExpression([NotNull] DataExprParser.IsNotNullExpressionContext context) { }
        
        /// <summary>
        /// Enter a parse tree produced by <see cref="DataExprParser.orExpression"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void EnterOrExpression([NotNull] DataExprParser.OrExpressionContext context) { }

        /// <summary>
        /// Exit a parse tree produced by <see cref="DataExprParser.orExpression"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void ExitOrExpression([NotNull] DataExprParser.OrExpressionContext context) { }
        
        /// <summary>
        /// Enter a parse tree produced by <see cref="DataExprParser.powerExpression"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void EnterPowerExpression([NotNull] DataExprParser.PowerExpressionContext context) { }

        /// <summary>
        /// Exit a parse tree produced by <see cref="DataExprParser.powerExpression"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void ExitPowerExpression([NotNull] DataExprParser.PowerExpressionContext context) { }
        
        /// <summary>
        /// Enter a parse tree produced by <see cref="DataExprParser.neqExpression"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void EnterNeqExpression([NotNull] DataExprParser.NeqExpressionContext context) { }

        /// <summary>
        /// Exit a parse tree produced by <see cref="DataExprParser.neqExpression"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void ExitNeqExpression([NotNull] DataExprParser.NeqExpressionContext context) { }
        
        /// <summary>
        /// Enter a parse tree produced by <see cref="DataExprParser.eqExpression"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void EnterEqExpression([NotNull] DataExprParser.EqExpressionContext context) { }

        /// <summary>
        /// Exit a parse tree produced by <see cref="DataExprParser.eqExpression"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void ExitEqExpression([NotNull] DataExprParser.EqExpressionContext context) { }
        
        /// <summary>
        /// Enter a parse tree produced by <see cref="DataExprParser.stringFuncExpression"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void EnterStringFuncExpression([NotNull] DataExprParser.StringFuncExpressionContext context) { }

        /// <summary>
        /// Exit a parse tree produced by <see cref="DataExprParser.stringFuncExpression"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void ExitStringFuncExpression([NotNull] DataExprParser.StringFuncExpressionContext context) { }

        /// <summary>
        /// Enter a parse tree produced by <see cref="DataExprParser.prog"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void EnterProg([NotNull] DataExprParser.ProgContext context) { }

        /// <summary>
        /// Exit a parse tree produced by <see cref="DataExprParser.prog"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void ExitProg([NotNull] DataExprParser.ProgContext context) { }

        /// <summary>
        /// Enter a parse tree produced by <see cref="DataExprParser.expr"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void EnterExpr([NotNull] DataExprParser.ExprContext context) { }

        /// <summary>
        /// Exit a parse tree produced by <see cref="DataExprParser.expr"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void ExitExpr([NotNull] DataExprParser.ExprContext context) { }
        
        /// <summary>
        /// Enter a parse tree produced by <see cref="DataExprParser.stringfunc"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void EnterStringfunc([NotNull] DataExprParser.StringfuncContext context) { }

        /// <summary>
        /// Exit a parse tree produced by <see cref="DataExprParser.stringfunc"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void ExitStringfunc([NotNull] DataExprParser.StringfuncContext context) { }

        /// <summary>
        /// Enter a parse tree produced by <see cref="DataExprParser.intfunc"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void EnterIntfunc([NotNull] DataExprParser.IntfuncContext context) { }

        /// <summary>
        /// Exit a parse tree produced by <see cref="DataExprParser.intfunc"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void ExitIntfunc([NotNull] DataExprParser.IntfuncContext context) { }
        
        /// <summary>
        /// Enter a parse tree produced by <see cref="DataExprParser.dblfunc"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void EnterDblfunc([NotNull] DataExprParser.DblfuncContext context) { }

        /// <summary>
        /// Exit a parse tree produced by <see cref="DataExprParser.dblfunc"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void ExitDblfunc([NotNull] DataExprParser.DblfuncContext context) { }

        /// <summary>
        /// Enter a parse tree produced by <see cref="DataExprParser.leftfunc"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void EnterLeftfunc([NotNull] DataExprParser.LeftfuncContext context) { }

        /// <summary>
        /// Exit a parse tree produced by <see cref="DataExprParser.leftfunc"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void ExitLeftfunc([NotNull] DataExprParser.LeftfuncContext context) { }
        
        /// <summary>
        /// Enter a parse tree produced by <see cref="DataExprParser.rightfunc"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void EnterRightfunc([NotNull] DataExprParser.RightfuncContext context) { }

        /// <summary>
        /// Exit a parse tree produced by <see cref="DataExprParser.rightfunc"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void ExitRightfunc([NotNull] DataExprParser.RightfuncContext context) { }
        
        /// <summary>
        /// Enter a parse tree produced by <see cref="DataExprParser.substrfunc"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void EnterSubstrfunc([NotNull] DataExprParser.SubstrfuncContext context) { }

        /// <summary>
        /// Exit a parse tree produced by <see cref="DataExprParser.substrfunc"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void ExitSubstrfunc([NotNull] DataExprParser.SubstrfuncContext context) { }
        
        /// <summary>
        /// Enter a parse tree produced by <see cref="DataExprParser.substrfunc2"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void EnterSubstrfunc2([NotNull] DataExprParser.Substrfunc2Context context) { }

        /// <summary>
        /// Exit a parse tree produced by <see cref="DataExprParser.substrfunc2"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void ExitSubstrfunc2([NotNull] DataExprParser.Substrfunc2Context context) { }
        
        /// <summary>
        /// Enter a parse tree produced by <see cref="DataExprParser.instrfunc"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void EnterInstrfunc([NotNull] DataExprParser.InstrfuncContext context) { }

        /// <summary>
        /// Exit a parse tree produced by <see cref="DataExprParser.instrfunc"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void ExitInstrfunc([NotNull] DataExprParser.InstrfuncContext context) { }

        /// <summary>
        /// Enter a parse tree produced by <see cref="DataExprParser.atfunc"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void EnterAtfunc([NotNull] DataExprParser.AtfuncContext context) { }

        /// <summary>
        /// Exit a parse tree produced by <see cref="DataExprParser.atfunc"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void ExitAtfunc([NotNull] DataExprParser.AtfuncContext context) { }
        
        /// <summary>
        /// Enter a parse tree produced by <see cref="DataExprParser.atfunc2"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void EnterAtfunc2([NotNull] DataExprParser.Atfunc2Context context) { }

        /// <summary>
        /// Exit a parse tree produced by <see cref="DataExprParser.atfunc2"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void ExitAtfunc2([NotNull] DataExprParser.Atfunc2Context context) { }
        
        /// <summary>
        /// Enter a parse tree produced by <see cref="DataExprParser.lenfunc"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void EnterLenfunc([NotNull] DataExprParser.LenfuncContext context) { }

        /// <summary>
        /// Exit a parse tree produced by <see cref="DataExprParser.lenfunc"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void ExitLenfunc([NotNull] DataExprParser.LenfuncContext context) { }
        
        /// <summary>
        /// Enter a parse tree produced by <see cref="DataExprParser.padlfunc"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void EnterPadlfunc([NotNull] DataExprParser.PadlfuncContext context) { }

        /// <summary>
        /// Exit a parse tree produced by <see cref="DataExprParser.padlfunc"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void ExitPadlfunc([NotNull] DataExprParser.PadlfuncContext context) { }
        
        /// <summary>
        /// Enter a parse tree produced by <see cref="DataExprParser.padlfunc2"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void EnterPadlfunc2([NotNull] DataExprParser.Padlfunc2Context context) { }

        /// <summary>
        /// Exit a parse tree produced by <see cref="DataExprParser.padlfunc2"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void ExitPadlfunc2([NotNull] DataExprParser.Padlfunc2Context context) { }

        /// <summary>
        /// Enter a parse tree produced by <see cref="DataExprParser.cintfunc"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void EnterCintfunc([NotNull] DataExprParser.CintfuncContext context) { }

        /// <summary>
        /// Exit a parse tree produced by <see cref="DataExprParser.cintfunc"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void ExitCintfunc([NotNull] DataExprParser.CintfuncContext context) { }

        /// <summary>
        /// Enter a parse tree produced by <see cref="DataExprParser.cstrfunc"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void EnterCstrfunc([NotNull] DataExprParser.CstrfuncContext context) { }

        /// <summary>
        /// Exit a parse tree produced by <see cref="DataExprParser.cstrfunc"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void ExitCstrfunc([NotNull] DataExprParser.CstrfuncContext context) { }
        
        /// <summary>
        /// Enter a parse tree produced by <see cref="DataExprParser.cdblfunc"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void EnterCdblfunc([NotNull] DataExprParser.CdblfuncContext context) { }

        /// <summary>
        /// Exit a parse tree produced by <see cref="DataExprParser.cdblfunc"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void ExitCdblfunc([NotNull] DataExprParser.CdblfuncContext context) { }
        
        /// <summary>
        /// Enter a parse tree produced by <see cref="DataExprParser.valfunc"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void EnterValfunc([NotNull] DataExprParser.ValfuncContext context) { }

        /// <summary>
        /// Exit a parse tree produced by <see cref="DataExprParser.valfunc"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void ExitValfunc([NotNull] DataExprParser.ValfuncContext context) { }
        
        /// <summary>
        /// Enter a parse tree produced by <see cref="DataExprParser.ceilingfunc"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void EnterCeilingfunc([NotNull] DataExprParser.CeilingfuncContext context) { }

        /// <summary>
        /// Exit a parse tree produced by <see cref="DataExprParser.ceilingfunc"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void ExitCeilingfunc([NotNull] DataExprParser.CeilingfuncContext context) { }
        
        /// <summary>
        /// Enter a parse tree produced by <see cref="DataExprParser.floorfunc"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void EnterFloorfunc([NotNull] DataExprParser.FloorfuncContext context) { }

        /// <summary>
        /// Exit a parse tree produced by <see cref="DataExprParser.floorfunc"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void ExitFloorfunc([NotNull] DataExprParser.FloorfuncContext context) { }
        
        /// <summary>
        /// Enter a parse tree produced by <see cref="DataExprParser.roundfunc"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void EnterRoundfunc([NotNull] DataExprParser.RoundfuncContext context) { }

        /// <summary>
        /// Exit a parse tree produced by <see cref="DataExprParser.roundfunc"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void ExitRoundfunc([NotNull] DataExprParser.RoundfuncContext context) { }
        
        /// <summary>
        /// Enter a parse tree produced by <see cref="DataExprParser.strfunc"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void EnterStrfunc([NotNull] DataExprParser.StrfuncContext context) { }

        /// <summary>
        /// Exit a parse tree produced by <see cref="DataExprParser.strfunc"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void ExitStrfunc([NotNull] DataExprParser.StrfuncContext context) { }
        
        /// <summary>
        /// Enter a parse tree produced by <see cref="DataExprParser.strfunc2"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void EnterStrfunc2([NotNull] DataExprParser.Strfunc2Context context) { }

        /// <summary>
        /// Exit a parse tree produced by <see cref="DataExprParser.strfunc2"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void ExitStrfunc2([NotNull] DataExprParser.Strfunc2Context context) { }
        
        /// <summary>
        /// Enter a parse tree produced by <see cref="DataExprParser.strfunc3"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void EnterStrfunc3([NotNull] DataExprParser.Strfunc3Context context) { }

        /// <summary>
        /// Exit a parse tree produced by <see cref="DataExprParser.strfunc3"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void ExitStrfunc3([NotNull] DataExprParser.Strfunc3Context context) { }
        
        /// <summary>
        /// Enter a parse tree produced by <see cref="DataExprParser.iiffunc"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void EnterIiffunc([NotNull] DataExprParser.IiffuncContext context) { }

        /// <summary>
        /// Exit a parse tree produced by <see cref="DataExprParser.iiffunc"/>.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The parse tree.</param>
        public virtual void ExitIiffunc([NotNull] DataExprParser.IiffuncContext context) { }

        /// <summary>
        /// Enter every parser rule.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The tree entry.</param>
        public virtual void EnterEveryRule([NotNull] Antlr4.Runtime.ParserRuleContext context) { }

        /// <summary>
        /// Exit every parser rule.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="context">The tree entry</param>
        public virtual void ExitEveryRule([NotNull] Antlr4.Runtime.ParserRuleContext context) { }

        /// <summary>
        /// Visit a terminal node.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="node">The tree node.</param>
        public virtual void VisitTerminal([NotNull] Antlr4.Runtime.Tree.ITerminalNode node) { }

        /// <summary>
        /// Visit an error node.
        /// <para />
        /// <see cref="DataExprBaseListener"/>does nothing for this event. 
        /// </summary>
        /// <param name="node">The error node.</param>
        public virtual void VisitErrorNode([NotNull] Antlr4.Runtime.Tree.IErrorNode node) { }
    }
}
