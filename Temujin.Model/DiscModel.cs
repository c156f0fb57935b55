using System;
using System.Collections.Generic;

namespace Temujin.Model
{
	public class DiscModel
	{
	}
}
