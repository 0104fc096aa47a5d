/*
 * Builds a SELECT that returns the no_<table> key of rows whose quarantaine is 0 in one table,
 * then runs it and packs the keys into InstQuarantaineMasse instructions. Each public constructor
 * fixes a different WHERE clause, while CreateForQuery takes a finished query instead.
 * InstructionsWrite streams the result and groups the keys in batches of 20, so the caller gets
 * one instruction per batch.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Text;
using RepCommon;
using RepGestionBase.Replication;
using RepGestionSQL;
using TemplateObjet;

namespace solreVo
{
    public class InstructionsTable
    {
        public string Query
        {
            get { return _Query; }
            set
            {
                _Query = value;
            }
        }
        private string _Query = "";

        private string _Table = "";

        /// <summary>
        /// Private so every instance gets its query from a public constructor or from
        /// CreateForQuery; the stored table name is reused for every batch instruction.
        /// </summary>
        private InstructionsTable(string Table)
        {
            _Table = Table;
        }

        public InstructionsTable(string Table, string Champ, string No) : this(Table)
        {
          
                // Doubles single quotes in No and treats null as empty, so No = O'Neil becomes
                // 'O''Neil' in the literal; Table and Champ are only lowercased.
                _Query = string.Format("SELECT no_{0} FROM {0} WHERE {1} = '{2}' AND quarantaine = 0"
                    , Table.ToLower(),Champ.ToLower(), (No ?? "").Replace("'", "''"));
        }

        public InstructionsTable(string Table, string Champ, DateTime Date) : this(Table)
        {
            _Query = string.Format("SELECT no_{0} FROM {0} WHERE {1} < '{2}' AND quarantaine = 0"
                , Table.ToLower(), Champ.ToLower(), StringSQL.FormatSQLDate(Date));
        }

        public InstructionsTable(string Table, string Champ, List<string> Nos) : this(Table)
        {
            _Query = string.Format("SELECT no_{0} FROM {0} WHERE {1} IN({2}) AND quarantaine = 0"
                , Table.ToLower(), Champ.ToLower(), StringSQL.GenerationIN(Nos));
        }

        public InstructionsTable(string Table, string Champ, List<string> Nos,String AddWhere) : this(Table)
        {
            _Query = string.Format("SELECT no_{0} FROM {0} WHERE {1} IN({2}) AND quarantaine = 0 AND {3}"
                , Table.ToLower(), Champ.ToLower(), StringSQL.GenerationIN(Nos), AddWhere);
        }

        public InstructionsTable(string Table, string AddWhere) : this(Table)
        {
            _Query = string.Format("SELECT no_{0} FROM {0} WHERE quarantaine = 0 AND {1}"
                , Table.ToLower(), AddWhere);
        }

        /// <summary>
        /// The query is used verbatim, and its first column must be a string key because
        /// InstructionsWrite reads it with GetString(0).
        /// </summary>
        public static InstructionsTable CreateForQuery(string Table, String Query)
        {
            return new InstructionsTable(Table) {_Query = Query };
        }

        public Instructions InstructionsWrite(ProgressTraitment Traitment, DbConnection SqlConnection)
        {
            SQLDirectReader sqlReader = new SQLDirectReader(SqlConnection, _Query);
            // Shared with TacheTFS through its TimeOut constant.
            sqlReader.QueryTimeOut = TacheTFS.TimeOut;
            // The handler runs inside Execute and passes its result back through
            // ContextReturnData, which the method reads after Execute returns.
            sqlReader.DatasTraitment += delegate (SQLDirectReader Reader, SQLReaderResult SqlDataResult)
            {
                Instructions retour = new Instructions();
                List<string> Nos = new List<string>();
                while (SqlDataResult.DataReader.Read())
                {
                    Reader.CancelCheck();
                    Nos.Add(SqlDataResult.DataReader.GetString(0));
                    // Flushes at 20 keys: 45 rows give batches of 20, 20 and 5, the last one added
                    // after the loop.
                    if (Nos.Count >= 20)
                    {
                        retour.Add(new InstQuarantaineMasse(_Table, Nos));
                        Nos = new List<string>();
                    }
                }
                if (Nos.Count > 0)
                {
                    retour.Add(new InstQuarantaineMasse(_Table, Nos));
                }
                Reader.ContextReturnData = retour;
            };
            sqlReader.Execute(Traitment);
            // The as cast yields null if ContextReturnData does not hold an Instructions.
            return sqlReader.ContextReturnData as Instructions;
        }
    }
}
