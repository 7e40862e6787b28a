/*
 * Adjusts a one-dimensional network by least squares, where nodes are stations that are either
 * fixed or unknown and each measurement gives the To node's value minus the From node's value.
 * Network collects nodes and measurements through the Add methods. TrySolve then moves the unknown
 * nodes to the front of the list, builds the design matrix A, the observation vector L and,
 * optionally, a diagonal weight matrix, and solves X = (AᵀPA)⁻¹AᵀPL. It writes the solution and a
 * standard deviation into each unknown node. numVer is shared state: it must equal the number of
 * unknown nodes, because it sizes A's columns and sets the redundancy.
 */
namespace Surveying
{
    public class Measurement2
    {
        public int FromNodeId;
        public int ToNodeId;
        /// <summary>
        /// The To value minus the From value; ObsValueMatrix builds this measurement's row of L
        /// from it.
        /// </summary>
        public double Value;
        /// <summary>
        /// ObsWeightMatrix weights the row by 1/StdDev² and turns weighting off when this is zero
        /// or negative.
        /// </summary>
        public double StdDev;
        public Measurement2() {
            FromNodeId = 0;
            ToNodeId = 0;
            Value = 0.0;
            StdDev = 0.0;
        }
        /// <summary>
        /// p is stored as StdDev, not as a weight.
        /// </summary>
        public Measurement2(int s1, int s2, double v, double p) {
            FromNodeId = s1;
            ToNodeId = s2;
            Value = v;
            StdDev = p;
        }            
    }
    public class Node
    {
        public int Id;
        /// <summary>
        /// A fixed node gets no column in A; its Approximation goes into L instead.
        /// </summary>
        public bool IsFixed; 
        /// <summary>
        /// For fixed nodes this value enters L; for unknown nodes TrySolve does not read it.
        /// </summary>
        public double Approximation;
        /// <summary>
        /// TrySolve writes the node's element of X here; X solves A·X ≈ L directly, with the fixed
        /// values already in L.
        /// </summary>
        public double Correction;
        /// <summary>
        /// Written by UpdateVertixesSigma1 for unknown nodes only; fixed nodes keep 0.
        /// </summary>
        public double StdDev;
        public Node() {
            Id = 0;
            IsFixed = false;
            Approximation = 0.0;
            Correction = 0.0;
            StdDev = 0.0;
        }
        /// <summary>
        /// Argument order is fixed flag, station id, value.
        /// </summary>
        public Node(bool f, int sta, double h) {
            Id = sta;
            IsFixed = f;
            Approximation = h;
            Correction = 0.0;
            StdDev = 0.0;
        }
    }
    public class Network
    {
        /// <summary>
        /// Count of unknown nodes; it sizes A's columns and enters Redundancy, so it must track
        /// AddUnknownNode calls.
        /// </summary>
        private int numVer;
        /// <summary>
        /// Count of fixed nodes added.
        /// </summary>
        private int numterms;
        private System.Collections.Generic.List<Node> ListVer;
        private System.Collections.Generic.List<Measurement2> ListObs;
        public Network()
        {
            ListVer = new System.Collections.Generic.List<Node>();
            ListObs = new System.Collections.Generic.List<Measurement2>();
            Reset();
        }
        /// <summary>
        /// Counters and lists are cleared together, so numVer keeps matching the unknown nodes in
        /// ListVer.
        /// </summary>
        public void Reset() {
            numVer = 0;
            numterms = 0;
            ListVer.Clear();
            ListObs.Clear();
        }
        public int Redundancy
        {
            get
            {
                // Every measurement counts, including rows between two fixed nodes. Example: 2
                // measurements and 1 unknown node give 1.
                return ListObs.Count - numVer;
            }
        }

        public Node AddUnknownNode( int sta, double h )
        {
            Node v = new Node( false, sta, h );
            ListVer.Add(v);
            numVer += 1;
            return v;
        }
        public Node AddKnownNode(int sta, double h)
        {
            Node v = new Node(true, sta, h);
            ListVer.Add(v);
            numterms += 1;
            return v;
        }
        /// <summary>
        /// Station ids are not checked here; an id that matches no node makes TrySolve return
        /// false.
        /// </summary>
        public Measurement2 AddMeasurement(int sta1, int sta2, double v, double p)
        {
            Measurement2 obs = new Measurement2(sta1, sta2, v, p);
            ListObs.Add(obs);
            return obs;
        }
        /// <summary>
        /// Returns true only when the whole solve runs. A negative redundancy, a measurement naming
        /// an unknown station id, or any exception thrown during the solve leaves it false, and the
        /// nodes may already have been reordered.
        /// </summary>
        public bool TrySolve(bool imputerVariance) {
            bool b = false;
            if (Redundancy >= 0) {
                try {
                    // Must run before A is built: FindVertix indices become column numbers, so
                    // unknown nodes must occupy indices 0 to numVer-1.
                    AdjustVertixes();
                    MIRITIA.Core.Matrix.GeneralMatrix p = null;
                    if (imputerVariance) {
                        // converte pesos das observaes em matriz
                        p = new MIRITIA.Core.Matrix.GeneralMatrix(ListObs.Count, ListObs.Count, 0.0);
                        // If any observation has StdDev <= 0, the flag turns false and the solve
                        // goes on unweighted. The half-filled p is then not passed to
                        // UpdateVertixesSigma1.
                        imputerVariance = ObsWeightMatrix(p);
                    }
                    // Matriz Jacobiana
                    MIRITIA.Core.Matrix.GeneralMatrix A = new MIRITIA.Core.Matrix.GeneralMatrix(ListObs.Count, numVer);
                    if (JacobianMatrix(A))
                    {
                        // Matriz observacoes
                        MIRITIA.Core.Matrix.GeneralMatrix L = new MIRITIA.Core.Matrix.GeneralMatrix(ListObs.Count, 1);
                        if (ObsValueMatrix(L))
                        {
                            // matriz transposta do jacobiano
                            MIRITIA.Core.Matrix.GeneralMatrix At = A.Transpose();
                            // matriz pesos x transposta do jacobiano
                            MIRITIA.Core.Matrix.GeneralMatrix Aln = null;
                            if (imputerVariance)
                            {
                                Aln = At.Multiply(p);
                            }
                            else
                            {
                                Aln = At;
                            }
                            // jacobiano vezes matriz pesos x transposta do jacobiano
                            Aln = Aln.Multiply(A);
                            // Example, unweighted: fixed node 1 at 100, unknown node 2, and
                            // measurements 1→2 = 2.0 and 2→1 = -2.2 give A = [1; -1] and L = [102;
                            // -102.2], so AᵀA = 2, AᵀL = 204.2 and X = 102.1.
                            MIRITIA.Core.Matrix.GeneralMatrix X = Aln.Inverse().Multiply(At);
                            if (imputerVariance)
                            {
                                X = X.Multiply(p);
                            }
                            X = X.Multiply(L);
                            // calcula correcoes e desvios dos vertices nao fixados
                            UpdateVertixesValue(X);
                            // At this point Aln holds the normal matrix AᵀPA (or AᵀA), which
                            // UpdateVertixesSigma1 inverts again to get the cofactor matrix.
                            UpdateVertixesSigma1(A,X,L, imputerVariance ? p : null, Aln);
                            // fim do calculo!
                            b = true;
                        }
                    }
                }
                catch {
                }
            }
            return b;
        }
        /// <summary>
        /// Row i of X matches ListVer[i] only because AdjustVertixes put the unknown nodes first;
        /// fixed nodes keep their Correction.
        /// </summary>
        private void UpdateVertixesValue( MIRITIA.Core.Matrix.GeneralMatrix X) {
            Node v;
            int i = 0;
            while (i < ListVer.Count) {
                v = ListVer[i];
                if (!v.IsFixed)
                {
                    v.Correction = X.GetElement(i, 0);
                }
                i++;
            }
        }
        /// <summary>
        /// Estimates the unit-weight standard deviation from the residuals and scales it by the
        /// diagonal of the inverse normal matrix.
        /// </summary>
        private void UpdateVertixesSigma1( MIRITIA.Core.Matrix.GeneralMatrix A, MIRITIA.Core.Matrix.GeneralMatrix X, MIRITIA.Core.Matrix.GeneralMatrix L, MIRITIA.Core.Matrix.GeneralMatrix W, MIRITIA.Core.Matrix.GeneralMatrix Qx )
        {
            // Residuals V = AX - L; in the TrySolve example both are 0.1.
            MIRITIA.Core.Matrix.GeneralMatrix V = A.Multiply(X).Subtract(L);  
            double Sigma;
            if (W != null)
            {
                Sigma = V.Transpose().Multiply(W).Multiply(V).GetElement(0, 0);
            }
            else { 
                Sigma = V.Transpose().Multiply(V).GetElement(0, 0);
            }
            // With zero redundancy there is no degree of freedom, so Sigma is 1 and StdDev reduces
            // to sqrt(q_ii).
            if (Redundancy > 0)
            {
                // Example: VᵀV = 0.02 with redundancy 1 gives Sigma ≈ 0.1414.
                Sigma = System.Math.Sqrt(Sigma / Redundancy);
            } else
            {
                Sigma = 1.0;
            }

            MIRITIA.Core.Matrix.GeneralMatrix q = Qx.Inverse();
            Node v;
            int i = 0;
            while (i < ListVer.Count) {
                v = ListVer[i];
                if (!v.IsFixed)
                {
                    // Example: q = 1/2, so StdDev = 0.1414 × sqrt(0.5) = 0.1.
                    v.StdDev = Sigma * System.Math.Sqrt(q.GetElement(i, i));
                }
                i++;
            }

        }

        /// <summary>
        /// Returns the list index of the first node with this id, or -1 with v set to null; if ids
        /// repeat, later nodes with the same id are never found.
        /// </summary>
        private int FindVertix(int staId, out Node v) {
            int r = -1;
            v = null;
            for (int i=0; i<ListVer.Count; i++)
            {
                if (ListVer[i].Id == staId) {
                    v = ListVer[i];
                    r = i;
                    break;
                }
            }
            return r;
        }

        /// <summary>
        /// Swaps list positions whenever a fixed node comes before an unknown one. When it finishes,
        /// every unknown node sits ahead of every fixed node. Node objects keep their identity and
        /// their fields, so references returned by the Add methods still describe their own
        /// station.
        /// </summary>
        private void AdjustVertixes() {
            Node v1, v2;
            // Example: [F1, U2, U3] becomes [U2, F1, U3] at i=0, then [U2, U3, F1] at i=1.
            for (int i=0;i<ListVer.Count-1;i++) {
                v1 = ListVer[i];
                for (int j=i+1; j < ListVer.Count;j++) {
                    v2 = ListVer[j];
                    if (v1.IsFixed && !v2.IsFixed) {
                        ListVer[i] = v2;
                        ListVer[j] = v1;
                        // After a swap, position i holds an unknown node, so no later j swaps it
                        // again.
                        v1 = v2;
                    }
                }
            }
        }
        /// <summary>
        /// Exchanges all five fields of two nodes through a temporary copy, so each reference keeps
        /// its object but now describes the other station.
        /// </summary>
        private void AdjustVertixes( Node v1, Node v2 ) {
            Node vf = new Node();
            vf.IsFixed = v1.IsFixed;
            vf.Id = v1.Id;
            vf.Approximation = v1.Approximation;
            vf.StdDev = v1.StdDev;
            vf.Correction = v1.Correction;
            if (vf != null)
            {
                v1.Id = v2.Id;
                v1.Approximation = v2.Approximation;
                v1.Correction = v2.Correction;
                v1.IsFixed = v2.IsFixed;
                v1.StdDev = v2.StdDev;
                v2.Id = vf.Id;
                v2.Approximation = vf.Approximation;
                v2.Correction = vf.Correction;
                v2.IsFixed = vf.IsFixed;
                v2.StdDev = vf.StdDev;
            }
        }
        /// <summary>
        /// Builds one row per measurement, with -1 in the From node's column and +1 in the To
        /// node's column, and no entry for a fixed node. Returns false if any id is missing, but
        /// still fills the other rows.
        /// </summary>
        private bool JacobianMatrix(MIRITIA.Core.Matrix.GeneralMatrix M)
        {
            bool b = true;
            int i1, i2;
            Measurement2 obs;
            Node ver1, ver2;
            int i = 0;
            while (i < ListObs.Count)
            {
                obs = ListObs[i];
                i1 = FindVertix(obs.FromNodeId, out ver1);
                i2 = FindVertix(obs.ToNodeId, out ver2);
                if (i1 >= 0 && i2 >= 0)
                {
                    if (!ver1.IsFixed)
                    {
                        M.SetElement(i, i1, -1.0);
                    }
                    if (!ver2.IsFixed)
                    {
                        M.SetElement(i, i2, 1.0);
                    }
                }
                else
                {
                    b = false;
                }
                i++;
            }
            return b;
        }
        /// <summary>
        /// Moves fixed values to the right-hand side so each row reads To - From = Value. Example:
        /// a fixed From at 100 with Value 2.0 gives 102; an unknown From with a fixed To at 100 and
        /// Value -2.2 gives -102.2, matching the row's -1 coefficient.
        /// </summary>
        private bool ObsValueMatrix(MIRITIA.Core.Matrix.GeneralMatrix M)
        {
            bool b = true;
            int i1, i2;
            double v;
            Measurement2 obs;
            Node ver1, ver2;
            int i = 0;
            while (i < ListObs.Count)
            {
                obs = ListObs[i];
                i1 = FindVertix(obs.FromNodeId, out ver1);
                i2 = FindVertix(obs.ToNodeId, out ver2);
                if (i1 >= 0 && i2 >= 0)
                {
                    if (ver1.IsFixed && !ver2.IsFixed)
                    {
                        v = ver1.Approximation + obs.Value;
                    }
                    else if (!ver1.IsFixed && ver2.IsFixed)
                    {
                        v = obs.Value - ver2.Approximation;
                    }
                    else if (!ver1.IsFixed && !ver2.IsFixed)
                    {
                        v = obs.Value;
                    }
                    else
                    {
                        // Both ends are fixed, so the row of A is zero and 0 keeps the row's
                        // residual at 0.
                        v = 0.0;
                    }
                    M.SetElement(i, 0, v);
                }
                else
                {
                    b = false;
                }
                i++;
            }
            return b;
        }

        /// <summary>
        /// Fills only the diagonal; returns false if any StdDev is zero or negative, and leaves
        /// those diagonal entries unset.
        /// </summary>
        private bool ObsWeightMatrix(MIRITIA.Core.Matrix.GeneralMatrix M)
        {
            bool b = true;
            Measurement2 obs;
            int i = 0;
            while (i < ListObs.Count)
            {
                obs = ListObs[i];
                if (obs.StdDev > 0.0)
                {
                    // The diagonal weight is 1/StdDev². Off-diagonal terms stay 0, so observations
                    // are treated as uncorrelated.
                    M.SetElement(i, i, 1.0 / (obs.StdDev * obs.StdDev));
                }
                else
                {
                    b = false;
                }
                i++;
            }
            return b;
        }
    }
}
