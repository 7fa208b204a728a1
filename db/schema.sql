-- PostgreSQL schema of the academic pages: only the tables and columns that the data-access
-- classes (src/DAL) use. Loaded once into a new database by scripts/start.sh and scripts/test.sh.

create table tbldepartments (
    departmentid serial primary key,
    departmentname varchar(100) not null
);

create table tblcourses (
    courseid serial primary key,
    coursename varchar(100) not null
);

create table tblbranches (
    branchid serial primary key,
    courseid int not null references tblcourses,
    branch varchar(100) not null,
    departmentid int references tbldepartments
);

create table tblsemesters (
    semesterid serial primary key,
    courseid int not null references tblcourses,
    semestername varchar(50) not null
);

-- the sections (1..noofsections) of each class, and the batch (year of joining) that the class is
create table tblclasssections (
    courseid int not null references tblcourses,
    branchid int not null references tblbranches,
    semesterid int not null references tblsemesters,
    batch int not null default 0,
    noofsections int not null default 1,
    primary key (courseid, branchid, semesterid)
);

create table tblemployees (
    employeeid serial primary key,
    employeecode varchar(20) not null unique,
    employeename varchar(100) not null,
    departmentid int references tbldepartments,
    employeetype char(1) not null default 'T', -- T teaching, N non-teaching
    designation varchar(50) not null default ''
);

create table tblstudents (
    studentid serial primary key,
    rollno varchar(20) not null unique,
    studentname varchar(100) not null,
    courseid int not null references tblcourses,
    branchid int not null references tblbranches,
    semesterid int not null references tblsemesters,
    sectionid int not null default 1
);

-- who may log in: staff (userid = employeeid) and students (userid = studentid, usercode = roll number);
-- password holds the hex SHA-256 of the password
create table tblusers (
    usercode varchar(20) primary key,
    password char(64) not null,
    userid int not null,
    levelid int not null,
    departmentid int not null default 0
);

create table tblcirculars (
    serialno serial primary key,
    cdate date not null default current_date,
    cfrom varchar(100) not null,
    circular_subject varchar(200) not null,
    body text not null,
    fileextension varchar(10) not null default ''
);

create table tblcircularemployees (
    serialno int not null references tblcirculars,
    employeeid int not null references tblemployees,
    readstatus boolean not null default false,
    primary key (serialno, employeeid)
);

create table tblprojects (
    projectid serial primary key,
    projectname varchar(200) not null,
    courseid int not null,
    branchid int not null,
    semesterid int not null,
    sectionid int not null,
    guideid int not null references tblemployees,
    projecttype char(1) not null
);

create table tblprojectstudents (
    projectid int not null references tblprojects,
    studentid int primary key references tblstudents
);

-- The classes' subjects, their faculty, periods and timetables, lab batches, electives and attendance:
-- shared by the timetable, adjustment, attendance, lesson-plan and marks pages.

create table tblsubjects (
    subjectid serial primary key,
    courseid int not null references tblcourses,
    branchid int not null references tblbranches,
    semesterid int not null references tblsemesters,
    subjectcode varchar(20) not null,
    subjectname varchar(100) not null,
    shortform varchar(20) not null,
    subjecttype char(1) not null default 'T', -- T theory, L lab; see the pages for the others
    sessionsperweek int not null default 0,
    electiveid int -- the subjects of one elective group share it; null for the rest
);

-- who teaches a subject to a section
create table tblfacultyassigning (
    subjectid int not null references tblsubjects,
    employeeid int not null references tblemployees,
    sectionid int not null,
    sessionsperweek int not null default 0,
    attendancepermission boolean not null default true,
    primary key (subjectid, employeeid, sectionid)
);

-- the periods of a day for a course's semester
create table tblperiods (
    courseid int not null references tblcourses,
    semesterid int not null references tblsemesters,
    period int not null,
    starttime varchar(10) not null,
    endtime varchar(10) not null,
    primary key (courseid, semesterid, period)
);

-- a class's timetable from a date on (w.e.f.); the one in force is the latest that has begun
create table tbltimetableselection (
    selectionid serial primary key,
    courseid int not null,
    branchid int not null,
    semesterid int not null,
    sectionid int not null,
    wef date not null default current_date
);

-- dayid 1 is Monday; batchid 0 is the whole class, else the lab batch
create table tbltimetable (
    selectionid int not null references tbltimetableselection on delete cascade,
    dayid int not null,
    period int not null,
    batchid int not null default 0,
    subjectid int references tblsubjects,
    employeeid int references tblemployees,
    primary key (selectionid, dayid, period, batchid)
);

create table tbllabbatches (
    courseid int not null,
    branchid int not null,
    semesterid int not null,
    sectionid int not null,
    noofbatches int not null,
    primary key (courseid, branchid, semesterid, sectionid)
);

create table tblbatchstudents (
    studentid int primary key references tblstudents,
    batchid int not null
);

create table tblstudentelectives (
    studentid int not null references tblstudents,
    subjectid int not null references tblsubjects,
    primary key (studentid, subjectid)
);

-- a period held for a class on a date (batchid 0 = the whole class, else the lab batch)
create table tblattendance (
    doattendance date not null,
    courseid int not null,
    branchid int not null,
    semesterid int not null,
    sectionid int not null,
    periodno int not null,
    batchid int not null default 0,
    subjectid int references tblsubjects,
    noofperiods int not null default 1,
    postedby int,
    primary key (doattendance, courseid, branchid, semesterid, sectionid, periodno, batchid)
);

-- the students absent in a period held
create table tblabsentees (
    doattendance date not null,
    periodno int not null,
    studentid int not null references tblstudents,
    subjectid int references tblsubjects,
    primary key (doattendance, periodno, studentid)
);

-- Faculty adjustments and special duties: FacultyAdjustment, FacultySpecialAssignments

-- a class's adjustment on a date; its rows say who takes which period (batch, elective subject) instead
create table tblfacultyadjustments (
    serialno serial primary key,
    branchid int not null,
    semesterid int not null,
    sectionid int not null,
    doa date not null,
    unique (branchid, semesterid, sectionid, doa)
);

create table tblfacultyadjustmentdetails (
    serialno int not null references tblfacultyadjustments on delete cascade,
    periodid int not null,
    subjectid int not null, -- 0 not held, -1 lab, -2 elective
    employeeid int not null default 0,
    batchid int not null default 0,
    electiveid int not null default 0,
    remarks varchar(200) not null default '',
    collection boolean not null default false -- true for the lab and elective rows
);

-- an employee's special duty in a period on a date (period 0: from fromtime to totime, as '9:05 AM')
create table tblfacultyspecialassignments (
    employeeid int not null references tblemployees,
    assignmentdate date not null,
    period int not null,
    assignmentdescription varchar(500) not null,
    fromtime varchar(10) not null default '',
    totime varchar(10) not null default '',
    primary key (employeeid, assignmentdate, period)
);

-- Student records, counselling, presentations and project reviews: performance_past, studentacadamicregister, StudentCounsellingAssignments, student_paperpresent, projreviews

-- a student's marks in a subject (of the semester the subject belongs to) in an academic year ("2025-2026")
create table tblstudentsubjectmarks (
    studentid int not null references tblstudents,
    subjectid int not null references tblsubjects,
    academicyear varchar(9) not null,
    internalmarks int not null default 0,
    externalmarks int not null default 0,
    primary key (studentid, subjectid)
);

-- the faculty member who counsels a student
create table tblcounsellingstudents (
    studentid int primary key references tblstudents,
    employeeid int not null references tblemployees
);

create table tblstudentpresentations (
    ppid serial primary key,
    studentid int not null references tblstudents,
    presentationdate date not null,
    remarks varchar(500) not null
);

-- the extensions of a project's uploaded review (~/ProjectReviews/) and abstract (~/ProjectAbstracts/)
alter table tblprojects add column fileextension varchar(10) not null default '';
alter table tblprojects add column abstractfileext varchar(10) not null default '';

-- Feedback, discipline, strength and TC reports; resource visits; MBA specializations: rptfeedback, rptdesciplinaryaction, rptpreviousstudents, rpttcissues, facultyresourcevisit, mbaspecializations

create table tblfeedbackquestions (
    questionid serial primary key,
    question varchar(200) not null
);

-- a student's rating (1 to 5) of a subject on a question, in a feedback phase (examid 1-4)
create table tblfeedback (
    studentid int not null references tblstudents,
    subjectid int not null references tblsubjects,
    examid int not null,
    questionid int not null references tblfeedbackquestions,
    rating int not null,
    primary key (studentid, subjectid, examid, questionid)
);

-- persontype S: personid is a studentid; E: an employeeid
create table tbldisciplinaryactions (
    serialno serial primary key,
    persontype char(1) not null,
    personid int not null,
    cdate date not null default current_date,
    complaintfrom varchar(100) not null,
    complaint text not null,
    actiontaken text not null default ''
);

-- the students of a past academic year (its first year), in the class they were in then
create table tblpreviousstudents (
    academicyear int not null,
    studentid int not null,
    rollno varchar(20) not null,
    studentname varchar(100) not null,
    courseid int not null references tblcourses,
    branchid int not null references tblbranches,
    semesterid int not null references tblsemesters,
    gender char(1) not null, -- M or F
    primary key (academicyear, studentid)
);

-- the transfer certificates issued; a student of the batch with no row has none
create table tbltcissues (
    studentid int primary key references tblstudents,
    issuedate date not null
);

create table tblfacultyresourcevisits (
    serialno serial primary key,
    employeeid int not null references tblemployees,
    specialization varchar(200) not null,
    organization varchar(200) not null,
    venuename varchar(200) not null,
    visitdate date not null,
    invitationfile varchar(200) not null default '',
    permissionfile varchar(200) not null default ''
);

create table tblmbaelectiveareas (
    electiveid serial primary key,
    electivearea varchar(100) not null
);

create table tblmbaspecializations (
    serialno serial primary key,
    electiveid int not null references tblmbaelectiveareas,
    specialization varchar(200) not null,
    sequenceid int not null default 0
);

-- Lesson plans and teaching plans: LessonPlan, lpnew, TeachingPlan, rptlplannotuploaded
-- a subject's number of units (teaching plan, lesson plan) and of sessions (session-wise lesson plan)
alter table tblsubjects add column if not exists noofunits int not null default 5;
alter table tblsubjects add column if not exists noofsessions int not null default 50;
alter table tblemployees add column if not exists joindate date;

-- the chapters of a unit and the parts of a chapter (unit/chapter/part lesson plan)
create table tbllpchapters (
    chapterid serial primary key,
    facultyid int not null,
    sectionid int not null,
    subjectid int not null,
    unitid int not null,
    chaptername varchar(200) not null
);

create table tbllpparts (
    partid serial primary key,
    chapterid int not null references tbllpchapters on delete cascade,
    partname varchar(200) not null
);

-- the lesson plan of a session (unit) of a subject's section; HO, VA, PP name the attached files
create table tbllessonplan (
    subjectid int not null,
    sectionid int not null,
    unit int not null,
    facultyid int not null,
    chapterid int not null default 0,
    partid int not null default 0,
    chapter text, part text, introduction text,
    ka text, kb text, kc text, kd text, ke text, kf text, ho text, va text, pp text,
    bl1_sec1 text, bl1_sec2 text, bl1_sec3 text, bl1pages text, bl2_sec1 text, bl2_sec2 text, bl2_sec3 text, bl2pages text,
    jl1_sec1 text, jl1_sec2 text, jl1_sec3 text, jl1pages text, jl2_sec1 text, jl2_sec2 text, jl2_sec3 text, jl2pages text,
    il1_sec1 text, il1_sec2 text, il1_sec3 text, il1pages text, il2_sec1 text, il2_sec2 text, il2_sec3 text, il2pages text,
    homework text, crqa text, crqb text, crqc text, crqd text, crqe text, crqf text, crqg text, crqh text, crqi text,
    updatedby int,
    primary key (subjectid, sectionid, unit)
);

-- a faculty's unit-wise teaching plan of a subject's section
create table tblteachingplan (
    employeeid int not null,
    subjectid int not null,
    sectionid int not null,
    unitid varchar(5) not null,
    probabledate date,
    completeddate date,
    remarks varchar(500),
    primary key (employeeid, subjectid, sectionid, unitid)
);

-- the units and topics a faculty covered in a session of a subject's section on a date (TeachingPlan;
-- elective attendance too)
create table tblunitscovered (
    serialno serial primary key,
    employeeid int not null,
    subjectid int not null,
    sectionid int not null,
    dateofteach date not null,
    unit varchar(20),
    noofperiods varchar(50),
    topics text,
    remarks text,
    sessionno int
);

-- Daily attendance entry: onlineattendance, onlineattendancenew, attendanceexception, electiveattendance
-- an elective period holds several subjects for one class, so a period held is keyed by its subject too
alter table tblattendance drop constraint tblattendance_pkey, add primary key (doattendance, courseid, branchid, semesterid, sectionid, periodno, batchid, subjectid);

-- Internal marks and assignments: internalmarks, subjectimmarks, Assignments, AssignmentsReport

-- the internal exams of a course's semester and their maximum marks
create table tblinternalexams (
    examid serial primary key,
    courseid int not null references tblcourses,
    semesterid int not null references tblsemesters,
    examname varchar(50) not null,
    theorymarks int not null default 0,
    labmarks int not null default 0
);

-- a student's marks in a subject in an internal exam; 250 = absent
create table tblinternalmarks (
    examid int not null references tblinternalexams,
    studentid int not null references tblstudents,
    subjectid int not null references tblsubjects,
    marks numeric not null,
    primary key (examid, studentid, subjectid)
);

-- the classes whose best of average is computed: their internal marks can no longer change
create table tblbestofaverage (
    courseid int not null,
    branchid int not null,
    semesterid int not null,
    sectionid int not null,
    primary key (courseid, branchid, semesterid, sectionid)
);

-- the sessionals an assignment can belong to (0 = general)
create table tblinternaltypes (
    internalid serial primary key,
    internaltype varchar(50) not null
);

create table tblassignments (
    id serial primary key,
    subjectid int not null references tblsubjects,
    internalid int not null default 0,
    sectionid int not null,
    employeeid int not null,
    assignment text not null,
    givendate date not null default current_date,
    duedate date not null,
    attachments varchar(200) not null default ''
);

-- the students an assignment is given to, and their submissions (submissiondate null = not submitted)
create table tblassignmentstudents (
    anumber int not null references tblassignments on delete cascade,
    studentid int not null references tblstudents,
    status char(1) not null default 'P',
    submissiondate date,
    notes text not null default '',
    attachments varchar(200) not null default '',
    marks numeric,
    remarks varchar(200) not null default '',
    primary key (anumber, studentid)
);

-- Attendance reports and cut-off dates: StudentsAttendance, attendancerpt_subject, AbsentiesReport, DailyAttendanceReport, setsyllabuscoveragedate
alter table tblstudents add column if not exists mobilenumber varchar(15) not null default '';
alter table tblstudents add column if not exists fathermobilenumber varchar(15) not null default '';
alter table tblstudents add column if not exists mothermobilenumber varchar(15) not null default '';
alter table tblstudents add column if not exists ishosteller boolean not null default false;
alter table tblstudents add column if not exists latejoindate date;

-- the last date up to which syllabus coverage may be entered / attendance is verified, per semester and
-- branch of a course (branchid 0 = every branch)
create table tblsyllabuscoveragedate (
    courseid int not null,
    branchid int not null,
    semesterid int not null,
    enteron date not null
);

create table tblattendanceverifydate (
    courseid int not null,
    branchid int not null,
    semesterid int not null,
    verifyupto date not null
);

-- the system options that pages read through AjaxGeneral.Get_Option_From_Value; option 1 is today's date
create view sel_option_cap as
    select 1 as optionid, 'System Date'::varchar as optionname, to_char(now() at time zone 'Asia/Kolkata', 'DD/MM/YYYY') as optionvalue;
