/*
 * Disposable lifecycle contract for UI states: initialise, navigate, handle download completion.
 */
using System;

namespace ZenneTro.UI.Base.Abstractions
{
	interface IBaseState : IDisposable
	{
		void Navigate();

		void BeforeNavigateOnNextPage();

		void DownloadComplete();

		void Inicialize();
	}
}
