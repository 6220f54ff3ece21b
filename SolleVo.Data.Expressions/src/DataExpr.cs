/*
 * Parses an expression string once with ANTLR, keeps the resulting tree, and evaluates that tree
 * on demand through one shared visitor. Setting Expr rebuilds the lexer, token stream and parser.
 * Row, Kinds and AnsiNull pass straight through to the visitor, so their values carry over to
 * later evaluations.
 */
namespace SolleVo.Data.Expressions {
	using System.Collections.Generic;
	using System.Data;
	using Antlr4.Runtime;
	using Antlr4.Runtime.Misc;
	using Antlr4.Runtime.Tree;

	public class DataExpr {
		AntlrInputStream input = null;
		DataExprLexer lexer = null;
		CommonTokenStream tokens = null;
		DataExprParser parser = null;
		IParseTree tree = null;
		DataExprVisitor visitor = new DataExprVisitor();
		/// <summary>
		/// This one listener instance is attached to each new parser that Expr builds.
		/// </summary>
		DataExprBaseErrorListener errlisten = new DataExprBaseErrorListener();
		bool ansiNull = true;

		public bool AnsiNull {
			get { return this.ansiNull; }
			set {
				ansiNull = value;
				visitor.AnsiNull = ansiNull;
			}
		}
		string msExpr = "";

		public DataExpr() {
		}

		public DataExpr(string expr) {
			Expr = expr;
		}

		public string Expr {
			get {
				return msExpr;
			}
			set {
				msExpr = value;
				if (string.IsNullOrWhiteSpace(msExpr)) {
					throw new ExprSyntaxException("Expression is blank or undefined");
				}
				input = new AntlrInputStream(msExpr);
				lexer = new DataExprLexer(input);
				tokens = new CommonTokenStream(lexer);
				parser = new DataExprParser(tokens);
				parser.AddErrorListener(errlisten);
				// Only the expr child of the prog rule is kept, and it is the tree every Eval
				// overload visits.
				tree = parser.prog().expr();
			}
		}

		public DataRow Row {
			get { return visitor.Row; }
			set { visitor.Row = value; }
		}

		public Dictionary<string, int> Kinds {
			get { return visitor.Kinds; }
			set { visitor.Kinds = value; }
		}

		public DEValue Eval() {
			if (string.IsNullOrWhiteSpace(Expr)) {
				throw new ExprSyntaxException("Expression is blank or undefined");
			}
			return visitor.Visit(tree);
		}

		/// <summary>
		/// The row stays on the visitor for later calls.
		/// </summary>
		public DEValue Eval(DataRow row) {
			visitor.Row = row;
			return visitor.Visit(tree);
		}

		public DEValue Eval(string expr) {
			Expr = expr;
			return visitor.Visit(tree);
		}

		/// <summary>
		/// Row is assigned before parsing, so it stays on the visitor even if the Expr setter
		/// throws.
		/// </summary>
		public DEValue Eval(string expr, DataRow row) {
			visitor.Row = row;
			Expr = expr;
			return visitor.Visit(tree);
		}

		public DEValue Eval(string expr, DataRow row, Dictionary<string, int> kinds) {
			visitor.Row = row;
			visitor.Kinds = kinds;
			Expr = expr;
			return visitor.Visit(tree);
		}
	}
}
