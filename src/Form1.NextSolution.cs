using System.Collections.Generic;
namespace Canal { public partial class Form1 { private List<int[]> NextSolution() { return new List<int[]>(); } } }
