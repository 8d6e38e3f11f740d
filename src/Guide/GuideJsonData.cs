/*
 * Wrapper holding every guide step as a list, the shape written as JSON.
 */
using System.Collections.Generic;

namespace Proj_CarFactory.Guide
{
	public class GuideJsonData
	{
		public List<GuideData> datas = new List<GuideData>();
	}
}
