using System;

namespace Misc
{
	public static class Maybe
	{
		/// <summary>
		/// Evaluates the property or function only if the target (o) is not null
		/// You should think of .With as a Select operator in LINQ terms
		/// </summary>
		public static TResult With<TInput, TResult>(this TInput o,
			Func<TInput, TResult> evaluator)
			where TInput : class
		{
			// With a null target, reference results come back null and value results come back as
			// their default, for example 0 for int.
			return o == null ? default(TResult) : evaluator(o);
		}

		public static TResult Return<TInput, TResult>(this TInput o,
			Func<TInput, TResult> evaluator, TResult failureValue)
			where TInput : class
		{
			// Unlike With, the caller chooses the value returned for a null target.
			return o == null ? failureValue : evaluator(o);
		}

		/// <summary>
		/// Evaluates the passed filter if the target (o) is not null.
		/// If the filter evaluates to false the result will be null,
		/// othewise the original target is returned
		/// You should think of . If as a Where operator in LINQ terms
		/// </summary>
		public static TInput If<TInput>(this TInput o,
			Func<TInput, bool> evaluator)
			where TInput : class
		{
			if (o == null) return null;
			return evaluator(o) ? o : null;
		}

		/// <summary>
		/// The reverse of .If
		/// </summary>
		public static TInput Unless<TInput>(this TInput o,
			Func<TInput, bool> evaluator)
			where TInput : class
		{
			if (o == null) return null;
			return evaluator(o) ? null : o;
		}

		/// <summary>
		/// Executes the action only if the target (o) is not null
		/// but ALWAYS returns the original value
		/// </summary>
		/// <remarks>
		/// You should think of .Do as an Action operator in LINQ terms
		/// </remarks>
		public static TInput Do<TInput>(this TInput o, Action<TInput> action)
			where TInput : class
		{
			if (o == null) return null;
			action(o);
			return o;
		}

		/// <summary>
		/// Structs cannot be null, so the evaluator always runs.
		/// </summary>
		public static TResult WithValue<TInput, TResult>(this TInput o,
			Func<TInput, TResult> evaluator)
			where TInput : struct
		{
			return evaluator(o);
		}

		public static TInput DoWithStruct<TInput>(this TInput o,
			Action<TInput> action)
			where TInput : struct
		{
			action(o);
			return o;
		}

		/// <summary>
		/// Evaluates as the passed type if the object is not null
		/// Otherwise returns null
		/// </summary>
		public static TOutput As<TOutput>(this Object o)
			where TOutput : class
		{
			// Returns null both for a null target and for a target not of type TOutput.
			if (o == null)
				return null;

			return o as TOutput;
		}
	}
}
