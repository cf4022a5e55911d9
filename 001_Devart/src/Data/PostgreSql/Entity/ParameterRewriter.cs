/*
 * Rewrites a query tree in place. A visitor walks the whole tree and collects two things: IS NULL
 * tests whose operand is a bare parameter reference, and the names of parameters compared against
 * a property or constant. Only after the walk does it wrap each collected parameter that was never
 * compared in a CastExpression with the parameter's own type and size.
 */
namespace Devart.Data.PostgreSql.Entity
{
	using System;
	using System.Collections.Generic;
	
	using Devart.Common.Entity;

	
	internal static class ParameterRewriter
	{
		public static void Rewrite(QueryCommandTree tree)
		{
			if (tree == null)
			{
				throw new ArgumentNullException("tree");
			}
			if (tree.Parameters().Count == 0)
			{
				// With an empty parameter list, the tree is neither walked nor changed.
				return;
			}
			ParameterRewriter.UnboundParameterRewriter rewriter = new ParameterRewriter.UnboundParameterRewriter();
			rewriter.VisitTree(tree);
		}
		
		private class UnboundParameterRewriter : ExpressionVisitorBase
		{
			private List<IsNullExpression> isNullExpressions = new List<IsNullExpression>();
			
			private HashSet<string> comparedParameters = new HashSet<string>();
			
			public void VisitTree(QueryCommandTree tree)
			{
				base.VisitExpression(tree.Root());
				// Replacement waits until the whole tree has been walked, because a comparison
				// found after the IS NULL still marks the parameter as compared.
				ReplaceUnboundParameters();
			}
			
			public override void VisitComparison(ComparisonExpression expression)
			{
				base.VisitComparison(expression);
				// Only a parameter on the right with a property or constant on the left is
				// recorded. A comparison with the parameter on the left side, or with two
				// parameters, adds nothing.
				if (expression.Right().IsKind(DbExpressionKind.ParameterReference))
				{
					if (expression.Left().IsAnyKind(new DbExpressionKind[]
					{
						DbExpressionKind.Property,
						DbExpressionKind.Constant
					}))
					{
						ParameterReferenceExpression parameter = (ParameterReferenceExpression)expression.Right();
						this.comparedParameters.Add(parameter.ParameterName);
					}
				}
			}
			
			public override void VisitIsNull(IsNullExpression expression)
			{
				base.VisitIsNull(expression);
				if (expression.Operand().IsKind(DbExpressionKind.ParameterReference))
				{
					// Stored and not changed yet, because the decision depends on comparisons that
					// may appear later in the walk.
					this.isNullExpressions.Add(expression);
				}
			}
			
			private void ReplaceUnboundParameters()
			{
				foreach (IsNullExpression isNull in isNullExpressions)
				{
					ParameterReferenceExpression parameter = (ParameterReferenceExpression)isNull.Operand();
					// For example, in "@a IS NULL OR Name = @a" the name of @a was recorded, so it
					// stays bare. In "@b IS NULL" alone, the operand becomes a cast of @b to its
					// own type and size. Names are matched with the HashSet's default ordinal
					// string comparison.
					if (!this.comparedParameters.Contains(parameter.ParameterName))
					{
						CastExpression cast = new CastExpression(parameter, parameter.PrimitiveType(), parameter.Size());
						isNull.SetOperand(cast);
					}
				}
			}
		}
	}
}
