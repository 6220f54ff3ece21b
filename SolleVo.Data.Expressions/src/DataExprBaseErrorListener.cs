namespace SolleVo.Data.Expressions
{
    using Antlr4.Runtime;

    /// <summary>
    /// A subclass of the ANTLR baseErrorListener, which allows us to
    /// catch syntax errors and convert them into our own exception
    /// (<see cref="ExprSyntaxException"/>). 
    /// </summary>
    public class DataExprBaseErrorListener : BaseErrorListener
    {
        /// <summary>
        /// This event is called whenever the underlying ANTLR recognizer finds a syntax
        /// error. This subclass catches the event and re-throws it as an
        /// <see cref="ExprSyntaxException"/>.  
        /// </summary>
        public override void SyntaxError(
            IRecognizer recognizer, 
            IToken offendingSymbol,
            int line, 
            int charPositionInLine, 
            string msg, 
            RecognitionException e)
        {
            // Throwing here aborts the parse at the first syntax error, so no recovery or later
            // errors are reported; the message and recognition exception pass through, but the
            // line and column are dropped.
            throw new ExprSyntaxException(msg, e);
        }
    }
}
