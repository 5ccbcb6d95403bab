/*
 * Links a Resource to the splitters that divide its assigned units, and reports the total units as
 * the sum of the splitters' Units.
 */
using Selledor.Baseline.ProjectModel;
using System.Collections.Generic;

namespace Selledor.Baseline.ProjectModel {
  public class ResourceAssociation {
    private Resource resource;
    private ICollection<ResourceSplitter> splitters;
    public Resource Resource {
      get { return this.resource;}
      set { this.resource = value;}
    }
    public ICollection<ResourceSplitter> Splitters {
      get { return this.splitters;}
      set { this.splitters = value;}
    }
    public decimal Units {
      get {
        // Recomputed on every read. With no splitters the total is 0, and splitters with units 2
        // and 1.5 give 3.5.
        decimal units = 0;
        foreach(ResourceSplitter splitter in this.splitters) {
          units = units + splitter.Units;
        }
        return units;
      }
    }
    public ResourceAssociation(Resource resource) {
      this.resource = resource;
      this.splitters = new LinkedList<ResourceSplitter>();
    }
  }
}
