/*
 * Groups four lists of table rows, for tasks, predecessors, successors and resources, into one
 * object; each list is null until assigned.
 */
using RenneBex.Business.DBModels;



using System.Collections.Generic;



namespace RenneBex.Business.WebApiModels

{

    public class ActivityModel

    {

        public List<TaskTable> Tasks { get; set; }



        public List<PredecessorTable> Predecessors { get; set; }



        public List<SuccessorTable> Successors { get; set; }



        public List<ResourceTable> Resources { get; set; }

    }

}
