// Stand-in for Steam (Steamworks): Steam is not running; nothing here talks to it.
using System.Collections.Generic;

namespace Steamworks {
	/** A registered handler of callbacks of type T; they fire only when a test calls fire. */
	public class Callback<T> {
		public delegate void DispatchDelegate(T param);

		private static readonly List<Callback<T>> registered = new List<Callback<T>>();
		private readonly DispatchDelegate func;

		private Callback(DispatchDelegate func) { this.func = func; }

		public static Callback<T> Create(DispatchDelegate func) {
			Callback<T> callback = new Callback<T>(func);
			registered.Add(callback);
			return callback;
		}

		/** Hands param to every handler registered for T. */
		public static void fire(T param) {
			foreach (Callback<T> callback in registered.ToArray()) callback.func(param);
		}
	}
}
