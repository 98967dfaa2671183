/*
 * Page state contract that also exposes its backing WPF DependencyObject.
 */
namespace ZenneTro.UI.Base.Abstractions
{
	using System.Windows;

	interface IBasePageType : IBaseState
	{
		DependencyObject Dependency { get; }
	}
}
