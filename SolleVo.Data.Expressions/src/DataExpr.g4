/*
 * Grammar of the data expression language evaluated by DataExprVisitor.
 *
 * Values: [Field] (a column of the row by name), {Kind} (a column by index through Kinds),
 * integers, floats, TRUE/FALSE, 'strings' and NULL. Keywords and function names may be written
 * in any case.
 *
 * prog ends with EOF, so input left after the expression is a syntax error; DataExpr evaluates
 * prog's expression, as the visitor has no VisitProg. A rule with no Visit method of its own
 * gives the value of its last child, so every alternative of stringfunc, intfunc and dblfunc is
 * a single function rule.
 *
 * Precedence, highest first: ( ), ^ (right to left), unary -, * / %, + -, >= <= > <, = <>,
 * IS [NOT] NULL, NOT, AND, OR.
 */
grammar DataExpr;

prog
    : expr EOF
    ;

expr
    : '(' expr ')'                                              # SubExpression
    | <assoc=right> left=expr POWER right=expr                  # PowerExpression
    | MINUS expr                                                # NegativeExpression
    | left=expr op=(MULTIPLY | DIVIDE | MODULUS) right=expr     # MultiplicationExpression
    | left=expr op=(ADD | MINUS) right=expr                     # AdditiveExpression
    | left=expr GTE right=expr                                  # GteExpression
    | left=expr LTE right=expr                                  # LteExpression
    | left=expr GT right=expr                                   # GtExpression
    | left=expr LT right=expr                                   # LtExpression
    | left=expr EQ right=expr                                   # EqExpression
    | left=expr NEQ right=expr                                  # NeqExpression
    | expr IS NULL                                              # IsNullExpression
    | expr IS NOT NULL                                          # IsNotNullExpression
    | NOT expr                                                  # NotExpression
    | left=expr AND right=expr                                  # AndExpression
    | left=expr OR right=expr                                   # OrExpression
    | stringfunc                                                # StringFuncExpression
    | intfunc                                                   # IntFuncExpression
    | dblfunc                                                   # DblFuncExpression
    | iiffunc                                                   # IifFuncExpression
    | DATAFIELD                                                 # DataFieldExpression
    | DATAKIND                                                  # DataKindExpression
    | FLOAT                                                     # FloatExpression
    | INT                                                       # IntExpression
    | BOOL                                                      # BoolExpression
    | STRING                                                    # StringExpression
    | NULL                                                      # NullExpression
    ;

stringfunc
    : leftfunc
    | rightfunc
    | substrfunc
    | substrfunc2
    | padlfunc
    | padlfunc2
    | cstrfunc
    | strfunc
    | strfunc2
    | strfunc3
    ;

intfunc
    : instrfunc
    | atfunc
    | atfunc2
    | lenfunc
    | cintfunc
    ;

dblfunc
    : cdblfunc
    | valfunc
    | ceilingfunc
    | floorfunc
    | roundfunc
    ;

// LEFT(source, length)
leftfunc : LEFT '(' source=expr ',' length=expr ')' ;
// RIGHT(source, length)
rightfunc : RIGHT '(' source=expr ',' length=expr ')' ;
// SUBSTR(source, start, length), start counted from 1
substrfunc : SUBSTR '(' source=expr ',' start=expr ',' length=expr ')' ;
// SUBSTR(source, start): the rest of the text from start
substrfunc2 : SUBSTR '(' source=expr ',' start=expr ')' ;
// INSTR(start, searchwithin, searchfor): position of searchfor at or after start, 0 if absent
instrfunc : INSTR '(' start=expr ',' searchwithin=expr ',' searchfor=expr ')' ;
// AT(searchfor, searchwithin, occurrence): position of the nth occurrence, 0 if absent
atfunc : AT '(' searchfor=expr ',' searchwithin=expr ',' occurrence=expr ')' ;
// AT(searchfor, searchwithin): position of the first occurrence, 0 if absent
atfunc2 : AT '(' searchfor=expr ',' searchwithin=expr ')' ;
// LEN(value)
lenfunc : LEN '(' expr ')' ;
// PADL(source, length, padchar)
padlfunc : PADL '(' source=expr ',' length=expr ',' padchar=expr ')' ;
// PADL(source, length), padded with blanks
padlfunc2 : PADL '(' source=expr ',' length=expr ')' ;
// CINT(value)
cintfunc : CINT '(' expr ')' ;
// CSTR(value)
cstrfunc : CSTR '(' expr ')' ;
// CDBL(value)
cdblfunc : CDBL '(' expr ')' ;
// VAL(value)
valfunc : VAL '(' expr ')' ;
// CEILING(value)
ceilingfunc : CEILING '(' expr ')' ;
// FLOOR(value)
floorfunc : FLOOR '(' expr ')' ;
// ROUND(source, decimalplaces)
roundfunc : ROUND '(' source=expr ',' decimalplaces=expr ')' ;
// STR(source, length, decimalplaces)
strfunc : STR '(' source=expr ',' length=expr ',' decimalplaces=expr ')' ;
// STR(source, length)
strfunc2 : STR '(' source=expr ',' length=expr ')' ;
// STR(source), ten characters wide
strfunc3 : STR '(' source=expr ')' ;
// IIF(test, trueresult, falseresult)
iiffunc : IIF '(' test=expr ',' trueresult=expr ',' falseresult=expr ')' ;

// Operators
POWER    : '^' ;
MULTIPLY : '*' ;
DIVIDE   : '/' ;
MODULUS  : '%' ;
ADD      : '+' ;
MINUS    : '-' ;
GTE      : '>=' ;
LTE      : '<=' ;
NEQ      : '<>' ;
GT       : '>' ;
LT       : '<' ;
EQ       : '=' ;

// Keywords and function names, in any case
AND     : A N D ;
OR      : O R ;
NOT     : N O T ;
IS      : I S ;
NULL    : N U L L ;
BOOL    : T R U E | F A L S E ;
LEFT    : L E F T ;
RIGHT   : R I G H T ;
SUBSTR  : S U B S T R ;
INSTR   : I N S T R ;
AT      : A T ;
LEN     : L E N ;
PADL    : P A D L ;
CINT    : C I N T ;
CSTR    : C S T R ;
CDBL    : C D B L ;
VAL     : V A L ;
CEILING : C E I L I N G ;
FLOOR   : F L O O R ;
ROUND   : R O U N D ;
STR     : S T R ;
IIF     : I I F ;

// Literals. The visitor cuts the first and last character of a string, field or kind.
FLOAT     : DIGIT+ '.' DIGIT* | '.' DIGIT+ ;
INT       : DIGIT+ ;
STRING    : '\'' ~[']* '\'' ;
DATAFIELD : '[' ~[\]]* ']' ;
DATAKIND  : '{' ~[}]* '}' ;

WS : [ \t\r\n]+ -> skip ;

fragment DIGIT : [0-9] ;
fragment A : [aA] ;
fragment B : [bB] ;
fragment C : [cC] ;
fragment D : [dD] ;
fragment E : [eE] ;
fragment F : [fF] ;
fragment G : [gG] ;
fragment H : [hH] ;
fragment I : [iI] ;
fragment L : [lL] ;
fragment N : [nN] ;
fragment O : [oO] ;
fragment P : [pP] ;
fragment R : [rR] ;
fragment S : [sS] ;
fragment T : [tT] ;
fragment U : [uU] ;
fragment V : [vV] ;
