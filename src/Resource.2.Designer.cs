#pragma warning disable 1591

namespace Private_Secretary
{
	// Фрагмент класса для элементов с типом ресурсов 'color'
	public partial class Resource
	{
		public partial class Color
		{
			static Color()
			{
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Color()
			{
			}
		}
	}
}
