/*
 * Groups task, predecessor, successor and resource rows into four lists carried together, and none
 * is created here, so each starts null.
 */
using System.Collections.Generic;

namespace RenneBex.Business.DBModels
{
    public class EnterpriseDBModel
    {
        public List<TaskTable> Tasks { get; set; }
        public List<PredecessorTable> Predecessors { get; set; }
        public List<SuccessorTable> Successors { get; set; }
        public List<ResourceTable> Resources { get; set; }
    }
}
